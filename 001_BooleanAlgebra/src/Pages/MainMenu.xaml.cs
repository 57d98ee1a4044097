/*
 * A main-menu view where the user types a Boolean expression and resolves it into the shared core.
 * Resolving records the core version it produced, then shows an ad. When that ad resumes for this
 * page, the view opens the K-map page and shows a toast. Load clears the typed text if the core
 * was changed from elsewhere. The view also caps its layout widths, drives a slide-up menu and
 * sends menu-button taps to other pages or to a store review page.
 */
using BooleanAlgebra.Controls;
using BooleanAlgebra.Services;

using System;
using System.Threading.Tasks;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BooleanAlgebra.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainMenu : ContentView, IPage
    {
        #region VARIABLES
        /// <summary>
        /// Starts as the same initial expression the constructor loads into the core, and binds one
        /// way.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(SimpleButton), defaultValue: CoreService.INITIAL_EXPRESSION, defaultBindingMode: BindingMode.OneWay);

        public IconTypes IconType { get; set; }
        public bool Editable { get; set; }
        public bool CanMaximized { get; set; }
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }

        /// <summary>
        /// Core version this view last produced; Load compares it with CoreService.Version.
        /// </summary>
        private int _version = 1;
        #endregion

        public MainMenu()
        {
            InitializeComponent();
            AdService.Resume += AdService_Resume;
            // Loads the core from the same expression as the default Text, so the text and core
            // agree at start.
            CoreService.UpdateFromExpression(CoreService.INITIAL_EXPRESSION);
        }

        #region LOAD
        public Task Load()
        {
            // A differing version means the core was updated elsewhere, so the typed text no
            // longer matches it and is cleared.
            if (_version != CoreService.Version)
            {
                _version = CoreService.Version;
                Text = "";
            }

            return Task.CompletedTask;
        }
        #endregion

        #region RESOLVE
        private void Resolve_Clicked(SimpleButton simpleButton)
        {
            try
            {
                // Storing the returned version stops the next Load from clearing the text just
                // resolved; if this throws, no ad is shown and only the invalid-expression toast
                // appears.
                _version = CoreService.UpdateFromExpression(Text);
                AdService.ShowAd(IconTypes.MAINMENU);
            }
            catch { UIService.InvokeShowToast(ToastMessage.InvalidExpression); }
        }

        private void AdService_Resume(IconTypes iconType)
        {
            // Navigation waits until the ad is done; resumes for other icon types are ignored.
            if (iconType == IconTypes.MAINMENU)
            {
                UIService.InvokeMainMenu(IconTypes.KMAP);
                UIService.InvokeShowToast(ToastMessage.CoreUpdated);
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Caps widths with a 20-unit margin: at width 1000 the expression gets 580 and the
            // menus 780, at width 400 each gets 380.
            ExpressionLayout.WidthRequest = (Width > 600 ? 600 : Width) - 20;
            MenuGrid.WidthRequest = (Width > 800 ? 800 : Width) - 20;
            MainMenuGrid.WidthRequest = (Width > 800 ? 800 : Width) - 20;
            UIService.TotalHeight = Height;
            UIService.TotalWidth = Width;

            // Starts the menu half hidden by sliding it down half its height over 250 ms.
            MenuGrid.TranslateTo(0, MenuGrid.Height / 2, 250);
        }

        private async void MenuButton_Clicked(object sender)
        {
            if (sender is MenuButton b)
            {
                if (b.IconType == IconTypes.RATEUS)
                    await RateUs();
                else
                    UIService.InvokeMainMenu(b.IconType);
            }
        }

        private async Task RateUs()
        {
            var link = string.Empty;
            var appId = string.Empty;

            if (Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.macOS)
            {
                appId = "YOUR_APP_STORE_ID";

                link = "itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/" +
                       "viewContentsUserReviews?" +
                       "id=" + appId +
                       "&onlyLatestVersion=true&pageNumber=0&sortOrdering=1&type=Purple+Software";
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                appId = "YOUR_PLAY_STORE_PACKAGE";
                link = "https://play.google.com/store/apps/details?id=" + appId;
            }
            else if (Device.RuntimePlatform == Device.UWP || Device.RuntimePlatform == Device.WPF)
            {
                appId = "YOUR_MS_STORE_PRODUCT_ID";
                link = "ms-windows-store://review/?ProductId=" + appId;
            }

            // Platforms not matched above leave the link empty, so nothing is launched.
            if (String.IsNullOrWhiteSpace(link))
                return;

            await Launcher.OpenAsync(new Uri(link));
        }
        #endregion

        #region MENU INTERACTIONS
        private void BottomMenu_Tapped(object sender, EventArgs e)
        {
            // A positive rotation marks the half-hidden state, so a tap toggles between open and
            // half hidden.
            this.ShowHidePopupMenu(this.RotateIcon.Rotation > 0);
        }

        private void SwipeGestureRecognizer_Swiped(object sender, SwipedEventArgs e)
        {
            bool isHalf = this.RotateIcon.Rotation > 0;
            // Only an up swipe while half hidden, or a down swipe while open, changes the state.
            if (isHalf && e.Direction == SwipeDirection.Up || !isHalf && e.Direction == SwipeDirection.Down)
                this.ShowHidePopupMenu(isHalf);
        }

        private void ShowHidePopupMenu(bool isHalf)
        {
            // Half hidden: rotate to -90 and slide to 0 to open; open: rotate to 90 and slide down
            // half the height.
            this.RotateIcon.RotateTo(isHalf ? -90 : 90);
            this.MenuGrid.TranslateTo(0, (isHalf ? 0 : 1f / 2f) * this.MenuGrid.Height);
        }
        #endregion
    }
}
