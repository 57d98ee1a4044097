/*
 * Builds the native banner the first time the renderer gets an element, requests an ad into it and
 * hands it to the base as Control.
 */
using Android.Content;
using Android.Gms.Ads;
using BooleanAlgebra.Controls;
using BooleanAlgebra.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(GoogleAdView), typeof(GoogleAdViewRenderer))]
namespace BooleanAlgebra.Droid
{
    /// <summary>
    /// Shows the shared GoogleAdView as a Google Mobile Ads banner.
    /// </summary>
    public class GoogleAdViewRenderer : ViewRenderer<GoogleAdView, AdView>
    {
        public GoogleAdViewRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<GoogleAdView> e)
        {
            base.OnElementChanged(e);

            // Control stays set after the first build, so a later element change reuses the
            // banner; a null NewElement means the element is being detached, so nothing is built.
            if (Control == null && e.NewElement != null)
            {
                var adView = new AdView(Context)
                {
                    AdSize = AdSize.SmartBanner,
                    AdUnitId = MainActivity.BANNER_AD_UNIT_ID
                };
                adView.LoadAd(new AdRequest.Builder().Build());
                SetNativeControl(adView);
            }
        }
    }
}
