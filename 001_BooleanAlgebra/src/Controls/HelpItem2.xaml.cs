/*
 * Content view that carries an image source and a text as bindable string properties, so XAML can
 * set or bind them; both default to empty, and the constructor loads the XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BooleanAlgebra.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HelpItem2 : ContentView
    {

        /// <summary>
        /// Values live in the bindable property store, so the wrapper below only calls GetValue and
        /// SetValue because XAML bindings skip the wrapper.
        /// </summary>
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(string), typeof(HelpItem2), defaultValue: "");

        public string ImageSource
        {

            get => (string)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);

        }

        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(HelpItem2), defaultValue: "");

        public string Text
        {

            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);

        }

        public HelpItem2()
        {
            InitializeComponent();
        }
    }
}
