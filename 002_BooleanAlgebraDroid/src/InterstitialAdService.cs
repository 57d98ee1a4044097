/*
 * Wraps an Android Google Mobile Ads interstitial behind IInterstitialAdService and forwards its
 * callbacks as AdLoaded and AdClosed events. Initialize must run before any instance is built,
 * because the constructor reads the activity and ad unit id from static fields. Closing an ad
 * starts the next load, and failed loads retry automatically.
 */
namespace BooleanAlgebra.Droid
{
    using System;

    using BooleanAlgebra.Droid;
    using BooleanAlgebra.Services;

    using Android.Content;
    using Android.Gms.Ads;

    public class InterstitialAdService : IInterstitialAdService
    {
        private static MainActivity _activity = null;
        private static string _adUnitId = null;

        private InterstitialAd _interstitialAd;

        public event Action<bool> AdLoaded;
        public event Action AdClosed;

        public static void Initialize(MainActivity activity, string adUnitId)
        {
            _activity = activity;
            _adUnitId = adUnitId;
        }

        /// <summary>
        /// Retry budget for failed loads, reset to 10 by each successful load.
        /// </summary>
        private int _adRetryCount = 10;

        public InterstitialAdService()
        {
            this._interstitialAd = new InterstitialAd(_activity);
            this._interstitialAd.AdUnitId = _adUnitId;
            this._interstitialAd.AdListener = new MyAdListener(this);
        }

        public void LoadAd()
        {
            this._interstitialAd.LoadAd(new AdRequest.Builder().Build());
        }

        public void ShowAd()
        {
            this._interstitialAd.Show();
        }

        public class MyAdListener : AdListener
        {
            private InterstitialAdService _interstitialAdService;

            public MyAdListener(InterstitialAdService interstitialAdService)
            {
                this._interstitialAdService = interstitialAdService;
            }

            public override void OnAdLoaded()
            {
                this._interstitialAdService._adRetryCount = 10;

                this._interstitialAdService.AdLoaded?.Invoke(true);
            }

            public override void OnAdOpened()
            {
                // Reports false on open, so subscribers treat the shown ad as no longer available.
                this._interstitialAdService.AdLoaded?.Invoke(false);
            }

            public override void OnAdClosed()
            {
                this._interstitialAdService.AdClosed?.Invoke();
                // Reloads right after closing so a later ShowAd has a fresh ad.
                this._interstitialAdService.LoadAd();
            }

            public override void OnAdFailedToLoad(int p0)
            {
                // Post-decrement allows ten retries: 10 through 1 pass, then 0 fails and the count
                // drops to -1.
                if (this._interstitialAdService._adRetryCount-- > 0)
                {
                    this._interstitialAdService.LoadAd();
                }
            }
        }
    }
}
