/*
 * Checks the state the app reaches at launch, which the AppFixture records once the main activity
 * is up. The activity itself is the registered navigation service. The start screen shows the main
 * menu in the saved dark theme.
 */
using BooleanAlgebra.Droid;
using BooleanAlgebra.Services;
using Xamarin.Forms;
using Xunit;
using static BooleanAlgebra.Tests.Phone.Ui;

namespace BooleanAlgebra.Tests.Phone
{
    [Collection("App")]
    public class StartTests
    {
        private readonly AppFixture _app;

        public StartTests(AppFixture app) => _app = app;

        [Fact]
        public void LaunchGoesThroughSplashToMainActivityWithItsServices()
        {
            var activity = Assert.IsType<MainActivity>(_app.Activity);
            Assert.False(activity.IsFinishing);
            // The activity itself is registered as the navigation service.
            Assert.Same(activity, DependencyService.Get<INavigationService>());
            Assert.IsType<InterstitialAdService>(DependencyService.Get<IInterstitialAdService>());
            Assert.IsType<App>(Xamarin.Forms.Application.Current);
        }

        [Fact]
        public void StartShowsTheMainMenuInTheSavedTheme()
        {
            // The first three texts on the start screen are the title, the default expression and
            // the Resolve button.
            Assert.Equal(new[] { "Boolean Algebra", "A'BC + BD + A'C'D + ABC' + ACD", "Resolve" }, _app.StartScreen.GetRange(0, 3));
            Assert.Equal(OSAppTheme.Dark, _app.StartTheme);
            Assert.Equal(Color.FromHex("#FF203040"), _app.StartBackColor);
            // The theme, back colour and opacity are the values the fixture captured when the app
            // started.
            Assert.Equal(0.25, _app.StartBackOpacity);
        }
    }
}
