/*
 * Hosts the app's main page: it shows one child page at a time in response to UIService events,
 * toggles a popup menu and the header row, and sizes an ad banner. OnAppearing subscribes three
 * UIService handlers and OnDisappearing removes them, so the handlers run only while the page is
 * on screen. Menu clicks show the page whose icon type matches, and gate types share the gate
 * page. Home and back presses call UIService.InvokeBack, then either return to the main menu or
 * toggle the popup. After each switch, the back-button state is passed to an INavigationService if
 * one is registered.
 */
using System;
using System.ComponentModel;
using BooleanAlgebra.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using BooleanAlgebra.Controls;
using System.Linq;

namespace BooleanAlgebra
{
    [DesignTimeVisible(false)]
    public partial class MainPage : ContentPage
    {
        void ContentPage_SizeChanged(object sender, EventArgs e)
        {
            var displayInfo = DeviceDisplay.MainDisplayInfo;
            // Converts pixels to device-independent units. For example, 2400 px at density 3 gives
            // 800, so the height stays 90, while 1920 px at density 3 gives 640, which maps to 50.
            double height = 90, physicalHeight = displayInfo.Height / displayInfo.Density;

            if (physicalHeight <= 400)
                height = 32;
            else if (physicalHeight <= 720)
                height = 50;

            // On platforms other than iOS and Android the banner gets height 0, which hides it.
            googleAdView.HeightRequest = DeviceInfo.Platform == DevicePlatform.iOS ||
                DeviceInfo.Platform == DevicePlatform.Android ? height : 0;
        }

        public MainPage()
        {
            InitializeComponent();

            AdService.Initialize();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Uses the iOS safe-area insets as the margin so content stays clear of notch and
            // home-indicator areas.
            RootPanel.Margin = this.On<iOS>().SafeAreaInsets();

            UIService.MenuIconClicked += UIService_MenuIconClicked;
            UIService.HeaderMenuClicked += UIService_HeaderMenuClicked;
            UIService.HeaderStateChanged += UIService_HeaderStateChanged;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            UIService.MenuIconClicked -= UIService_MenuIconClicked;
            UIService.HeaderMenuClicked -= UIService_HeaderMenuClicked;
            UIService.HeaderStateChanged -= UIService_HeaderStateChanged;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            popupMenu.UpdateSize(Height, Width);
        }

        void UIService_HeaderStateChanged(bool showHeader)
        {
            // Treats the first grid row as the header, and a zero-height row collapses it.
            this.RootPanel.RowDefinitions.FirstOrDefault().Height = showHeader ? GridLength.Auto : new GridLength(0);
        }

        void UIService_HeaderMenuClicked()
        {
            HomePressed();
        }

        void HomePressed()
        {
            // Captured before InvokeBack because that call can change SelectedMenu, and the popup
            // toggle below must test the menu that was active when the press happened.
            var currentMenu = UIService.SelectedMenu;

            UIService.InvokeBack(currentMenu);

            // Returns to the main menu when the popup is open or when the press came from a help,
            // settings or gate page, and every other page is hidden.
            if (popupMenu.IsVisible ||
                UIService.SelectedMenu == IconTypes.HELP ||
                UIService.SelectedMenu == IconTypes.SETTINGS ||
                IsGateType(UIService.SelectedMenu))
            {
                mainMenu.IsVisible = true;
                UIService.SelectedMenu = IconTypes.MAINMENU;
                mainMenu.Load();

                foreach (View element in pages.Children)
                {
                    if (element is Pages.IPage && element != mainMenu)
                    {
                        element.IsVisible = false;
                    }
                }
            }

            // The popup toggles only when the press came from the main menu or a similar
            // non-detail page. A first press there opens it and a second press closes it.
            if (!IsGateType(currentMenu) &&
                currentMenu != IconTypes.HELP &&
                currentMenu != IconTypes.SETTINGS)
            {
                popupMenu.IsVisible = !popupMenu.IsVisible;
            }

            DependencyService.Get<INavigationService>()?.ShowBackButton(UIService.SelectedMenu != IconTypes.MAINMENU);
        }

        void UIService_MenuIconClicked(IconTypes iconType)
        {
            mainMenu.IsVisible = false;
            popupMenu.IsVisible = false;

            foreach (View element in pages.Children)
            {
                if (element is Pages.IPage page && element != mainMenu)
                {
                    element.IsVisible = page.IconType == iconType;

                    // A gate page accepts any gate type: it is retargeted to the clicked gate and
                    // forced visible, even though its previous IconType did not match.
                    if (IsGateType(page.IconType) && IsGateType(iconType))
                    {
                        page.IconType = iconType;
                        element.IsVisible = true;
                    }

                    // The header takes its type, maximize and edit options from whichever page
                    // ends up visible, and that page loads only then.
                    if (element.IsVisible)
                    {
                        headerControl.ChildType = iconType;
                        headerControl.CanMaximized(page.CanMaximized);
                        headerControl.Editable(page.Editable);
                        page.Load();
                    }
                }
            }

            DependencyService.Get<INavigationService>()?.ShowBackButton(UIService.SelectedMenu != IconTypes.MAINMENU);
        }

        bool IsGateType(IconTypes iconType)
        {
            return
                iconType == IconTypes.AND ||
                iconType == IconTypes.OR ||
                iconType == IconTypes.NOT ||
                iconType == IconTypes.NAND ||
                iconType == IconTypes.NOR ||
                iconType == IconTypes.XOR ||
                iconType == IconTypes.XNOR;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false on the main menu lets the platform's default back handling run.
            bool handled = UIService.SelectedMenu != IconTypes.MAINMENU;

            if (handled)
            {
                HomePressed();
            }
            return handled;
        }
    }
}
