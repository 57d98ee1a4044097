using BooleanAlgebra.Services;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BooleanAlgebra.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupMenu : ContentView
    {
        public PopupMenu()
        {
			InitializeComponent ();
		}

        /// <summary>
        /// Event handler for the main menu button click event.
        /// </summary>
        /// <param name="sender">The button object that was clicked.</param>
        void MenuButton_Clicked(object sender)
        {
            // Senders that are not a MenuButton become null here and are ignored.
            var b = sender as MenuButton;
            if (b != null)
            {
                UIService.InvokeMainMenu(b.IconType);
            }
        }

        /// <summary>
        /// Event handler for the menu overlay tap event.
        /// This will close the main menu if tapped outside of
        /// the menu button options.
        /// </summary>
        /// <param name="sender">The main menu sender object.</param>
        /// <param name="e">Event args for the tapped event.</param>
        void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            // Passes the current selection instead of a new one, so tapping outside the buttons
            // reopens the choice already made.
            UIService.InvokeMainMenu(UIService.SelectedMenu);
        }

        /// <summary>
        /// Updates the properties when the size of the parent window changes.
        /// </summary>
        /// <param name="height">New total height of the parent window.</param>
        /// <param name="width">New total width of the parent window.</param>
        public void UpdateSize(double height, double width)
        {
            // Caps the width at 800 before taking off 20, so a 1200-wide window gives a 780 bar
            // and a 400-wide one gives 380.
            MenuGrid.WidthRequest = (width > 800 ? 800 : width) - 20;
        }
	}
}
