/*
 * Checks how the header menu, the hardware Back press and the action bar's up button move between
 * pages and the main menu. UpShown reads the activity's action bar flags, and OnMainMenu needs the
 * main menu shown with the popup hidden. Back presses are counted exactly: from a sub page one
 * press may only close the popup, and on the main menu Back is not handled.
 */
using Android.Views;
using AndroidX.AppCompat.App;
using BooleanAlgebra.Controls;
using BooleanAlgebra.Droid;
using BooleanAlgebra.Pages;
using Xamarin.Forms;
using Xunit;
using static BooleanAlgebra.Tests.Phone.Ui;

namespace BooleanAlgebra.Tests.Phone
{
    [Collection("App")]
    public class NavigationTests
    {
        private readonly MainActivity _activity;

        public NavigationTests(AppFixture app) => _activity = (MainActivity)app.Activity;

        /// <summary>
        /// Fake menu item whose only content is the Home id, so OnOptionsItemSelected treats it as
        /// the up button.
        /// </summary>
        private sealed class UpButton : IMenuItem
        {
            public int ItemId => Android.Resource.Id.Home;
        }

        /// <summary>
        /// The up arrow shows only while the DisplayHomeAsUp flag is set on the action bar.
        /// </summary>
        bool UpShown => (_activity.SupportActionBar.DisplayOptions & ActionBar.DisplayHomeAsUp) != 0;

        static bool OnMainMenu => IsShown(Find<MainMenu>()) && !Find<PopupMenu>().IsVisible;

        [Fact]
        public void HeaderMenuOpensThePopupAndPressedAgainGoesHome()
        {
            Resolve("AB + C");
            var popup = Find<PopupMenu>();
            Assert.True(UpShown);

            Click(HeaderButton(button => button.IsMenu));
            Assert.True(popup.IsVisible);
            Assert.Contains("«  Press again for Home", Texts(Screen));
            // Tapping the popup's own grid, rather than one of its buttons, closes it and stays on
            // the K-Map page.
            Tap(Find<Grid>(root: popup));
            Assert.False(popup.IsVisible);
            Assert.IsType<KMapPage>(VisiblePage);

            Click(HeaderButton(button => button.IsMenu));
            Click(Shown<MenuButton>(button => button.IconType == IconTypes.CANONICAL, popup));
            Assert.IsType<CanonicalPage>(VisiblePage);
            Assert.False(popup.IsVisible);

            // A second press on the menu button while the popup is open goes to the main menu, as
            // the popup's hint text says.
            Click(HeaderButton(button => button.IsMenu));
            Click(HeaderButton(button => button.IsMenu));
            Assert.True(OnMainMenu);
            Assert.False(UpShown);
        }

        [Fact]
        public void BackAndTheUpButtonLeadToTheMainMenu()
        {
            Open(IconTypes.HELP);
            Assert.True(UpShown);
            Assert.True(Back());
            Assert.True(OnMainMenu);
            Assert.False(UpShown);

            Open(IconTypes.KMAP);
            // On the K-Map page the first Back only opens the popup, and the second reaches the
            // main menu.
            Assert.True(Back());
            Assert.True(Find<PopupMenu>().IsVisible);
            Assert.True(Back());
            Assert.True(OnMainMenu);
            // On the main menu Back is not handled, so it returns false.
            Assert.False(Back());

            Open(IconTypes.SETTINGS);
            // The up button returns to the main menu without finishing the activity.
            Act(() => Assert.True(_activity.OnOptionsItemSelected(new UpButton())));
            Assert.True(OnMainMenu);
            Assert.False(UpShown);
            Assert.False(_activity.IsFinishing);
        }
    }
}
