/*
 * A dropdown-style selector view. Tapping the header frame shows or hides SubMenu and turns Arrow
 * to match. Tapping a row frame highlights that row, dims the others, stores the row's string in
 * SelectedItem and closes the list. When ItemsSource changes, the first row currently in SubMenu
 * gets the highlight color.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BooleanAlgebra.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectorControl : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource),
            typeof(IEnumerable<string>),
            typeof(SelectorControl),
            defaultValue: default(IEnumerable<string>),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: ItemsSourceChanged);

        /// <summary>
        /// Holds an empty string until a row has been tapped.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(
            nameof(SelectedItem),
            typeof(string),
            typeof(SelectorControl),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.TwoWay);

        private static void ItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as SelectorControl;
            // Looks at SubMenu's children as they are at the moment of the change. If SubMenu has
            // no children, or the first is not a Frame, nothing is recolored.
            var firstChild = control.SubMenu.Children.FirstOrDefault();
            if (firstChild is Frame firstFrame)
                firstFrame.BackgroundColor = Color.FromHex("#FFDCDCDC");
        }

        public IEnumerable<string> ItemsSource
        {
            get => (IEnumerable<string>)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public string SelectedItem 
        {
            get => (string)GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public SelectorControl()
        {
            InitializeComponent();
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var frame = sender as Frame;
            ToggleSelection(frame);
        }


        private async void ToggleSelection(Frame frame)
        {
            // The tapped row gets the darker shade and every other row is reset to the lighter
            // one, so only one row stays highlighted.
            foreach (var item in SubMenu.Children)
            {
                (item as Frame).BackgroundColor = item == frame ?
                    Color.FromHex("#FFDCDCDC") :
                    Color.FromHex("#FFEEEEEE");
            }

            // The row's BindingContext is its string item. The default TwoWay mode writes it back
            // to a bound source.
            SelectedItem = frame.BindingContext?.ToString();
            // Visibility is set to false first, so the rotation below always targets 0 and puts
            // the arrow back in its closed position.
            SubMenu.IsVisible = false;
            await Arrow.RotateTo(SubMenu.IsVisible ? 180 : 0, 250);
        }

        private async void FrameTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Flips the list, then turns the arrow over 250 ms: 180 when the list is now open, 0
            // when it is closed.
            SubMenu.IsVisible = !SubMenu.IsVisible;
            await Arrow.RotateTo(SubMenu.IsVisible ? 180 : 0, 250);
        }
    }
}
