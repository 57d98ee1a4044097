// Stand-in for Google Mobile Ads (Android.Gms.Ads): no ad is ever fetched. An interstitial loads at
// once, and Show opens and closes it at once; a banner view only keeps its settings.
using Android.Content;

namespace Android.Gms.Ads
{
    public class AdRequest
    {
        public const int ErrorCodeNoFill = 3;

        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public abstract class AdListener
    {
        public virtual void OnAdLoaded()
        {
        }

        public virtual void OnAdOpened()
        {
        }

        public virtual void OnAdClosed()
        {
        }

        public virtual void OnAdFailedToLoad(int errorCode)
        {
        }
    }

    public class InterstitialAd
    {
        /// <summary>
        /// Stand-in only: while true every load fails with ErrorCodeNoFill.
        /// </summary>
        public static bool FailLoads { get; set; }

        /// <summary>
        /// Stand-in only: the loads asked for so far, by every interstitial.
        /// </summary>
        public static int LoadRequests { get; set; }

        public InterstitialAd(Context context)
        {
        }

        public string AdUnitId { get; set; }

        public AdListener AdListener { get; set; }

        public bool IsLoaded { get; private set; }

        public void LoadAd(AdRequest request)
        {
            LoadRequests++;
            if (FailLoads)
            {
                AdListener?.OnAdFailedToLoad(AdRequest.ErrorCodeNoFill);
                return;
            }
            IsLoaded = true;
            AdListener?.OnAdLoaded();
        }

        /// <summary>
        /// Shows a loaded ad, which the user closes at once; without one nothing shows.
        /// </summary>
        public void Show()
        {
            if (!IsLoaded)
            {
                return;
            }
            IsLoaded = false;
            AdListener?.OnAdOpened();
            AdListener?.OnAdClosed();
        }
    }

    public sealed class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdView : Views.View
    {
        public AdView(Context context) : base(context)
        {
        }

        public AdSize AdSize { get; set; }

        public string AdUnitId { get; set; }

        public void LoadAd(AdRequest request)
        {
        }
    }
}
