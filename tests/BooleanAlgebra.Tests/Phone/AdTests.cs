using System.Collections.Generic;
using Android.Gms.Ads;
using Android.Widget;
using BooleanAlgebra.Controls;
using BooleanAlgebra.Controls.Renderer;
using BooleanAlgebra.Droid;
using BooleanAlgebra.Pages;
using BooleanAlgebra.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using static BooleanAlgebra.Tests.Phone.Ui;

namespace BooleanAlgebra.Tests.Phone
{
    [Collection("App")]
    public class AdTests
    {
        private readonly AppFixture _app;

        public AdTests(AppFixture app) => _app = app;

        [Fact]
        public void EveryThirdResolveShowsTheInterstitialAndTheKMapFollowsIt()
        {
            var ads = DependencyService.Get<IInterstitialAdService>();
            var pagesWhileShown = new List<string>();
            // AdLoaded passes false when the ad opens, so this records which page is visible at
            // that moment.
            void Opened(bool loaded)
            {
                if (!loaded)
                {
                    pagesWhileShown.Add(VisiblePage.GetType().Name);
                }
            }
            ads.AdLoaded += Opened;
            try
            {
                for (int i = 0; i < 3; i++)
                {
                    Resolve("AB");
                    Assert.IsType<KMapPage>(VisiblePage);
                }
            }
            finally
            {
                ads.AdLoaded -= Opened;
            }

            // Over three resolves the ad opens exactly once, and it opens while the main menu is
            // still shown, before the K-map page replaces it.
            Assert.Equal(new[] { nameof(MainMenu) }, pagesWhileShown);
            // The banner sits alone in a grid of height 50.
            Assert.Equal(50, Find<Grid>(grid => grid.Children.Count == 1 && grid.Children[0] is GoogleAdView).HeightRequest);
        }

        [Fact]
        public void InterstitialReloadsAfterItsCloseAndRetriesAFailedLoadTenTimes()
        {
            var service = new InterstitialAdService();
            var events = new List<string>();
            service.AdLoaded += loaded => events.Add(loaded ? "loaded" : "opened");
            service.AdClosed += () => events.Add("closed");

            service.LoadAd();
            service.ShowAd();
            // Closing the ad starts the next load on its own, which gives the last loaded.
            Assert.Equal(new[] { "loaded", "opened", "closed", "loaded" }, events);

            InterstitialAd.FailLoads = true;
            try
            {
                InterstitialAd.LoadRequests = 0;
                service.LoadAd();
                // One failed load plus ten retries makes 11 requests.
                Assert.Equal(11, InterstitialAd.LoadRequests);

                InterstitialAd.FailLoads = false;
                // A successful load in between starts the count again, so the next failing load
                // again makes 11 requests.
                service.LoadAd();
                InterstitialAd.FailLoads = true;
                InterstitialAd.LoadRequests = 0;
                service.LoadAd();
                Assert.Equal(11, InterstitialAd.LoadRequests);
            }
            finally
            {
                InterstitialAd.FailLoads = false;
            }
        }

        [Fact]
        public void HeadRendersTheBannerAndTheToolbox()
        {
            // Renders on the fixture's activity, as the head would.
            var banner = Assert.IsType<GoogleAdViewRenderer>(Platform.CreateRendererWithContext(Find<GoogleAdView>(), _app.Activity));
            Assert.Equal(MainActivity.BANNER_AD_UNIT_ID, banner.Control.AdUnitId);
            Assert.Same(AdSize.SmartBanner, banner.Control.AdSize);

            var toolbox = Assert.IsType<ToolboxLayoutRenderer>(Platform.CreateRendererWithContext(new ToolboxLayout(), _app.Activity));
            Assert.IsType<GridView>(toolbox.Control);
            Assert.Equal(Resource.Drawable.Toolbox_Background, toolbox.Control.BackgroundResourceId);
        }
    }
}
