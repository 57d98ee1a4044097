/*
 * Shows a banner message that fades in whenever UIService raises its static ShowToast event, using
 * the tuple's formatted text and background color. Tapping the banner fades it out and then hides
 * it. The static tuples are ready-made messages paired with a color for callers to raise. On each
 * layout pass the inner panel's width is set from the screen width, with a cap.
 */
using BooleanAlgebra.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BooleanAlgebra.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ToastMessage : ContentView
    {
        public FormattedString Text
        {
            get => (FormattedString)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// A bindable property, so the XAML bound to Text refreshes whenever Show assigns a new
        /// message.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text),
                typeof(FormattedString), typeof(ToastMessage), null);

        public ToastMessage()
        {
            InitializeComponent();
            // Every instance subscribes to the shared static event, and BindingContext is this
            // view itself so its XAML binds to Text.
            UIService.ShowToast += UIService_ShowToast;
            BindingContext = this;
        }

        /// <summary>
        /// An async void event handler that awaits the fade-in.
        /// </summary>
        private async void UIService_ShowToast(Tuple<FormattedString, Color> toastType)
        {
            await Show(toastType);
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await Hide();
        }

        /// <summary>
        /// Item1 is the message and Item2 is the banner's background color.
        /// </summary>
        public static Tuple<FormattedString, Color> InvalidExpression = Tuple.Create<FormattedString, Color>("Please enter a valid expression!", Color.Red);
        public static Tuple<FormattedString, Color> FourVariablesOnly = Tuple.Create<FormattedString, Color>("This app supports 4 variables only, support for more number of variables is under development. Stay tuned!", Color.DarkOrange);
        public static Tuple<FormattedString, Color> TwoVariablesOnly = Tuple.Create<FormattedString, Color>("Requires atleast 2 variables", Color.DarkOrange);
        public static Tuple<FormattedString, Color> CircuitLoad = Tuple.Create<FormattedString, Color>(new FormattedString
        {
            Spans = { new Span { Text = "Tap on  " }, new Span { Text = "variable names", TextColor = Color.Red }, new Span { Text = " in the circuit to toggle input values." } }
        }, Color.Black);
        public static Tuple<FormattedString, Color> CoreUpdated = Tuple.Create<FormattedString, Color>(new FormattedString
        {
            Spans = { new Span { Text = "Updated " }, new Span { Text = "Truth table", TextColor = Color.Yellow },
                new Span { Text = ", " }, new Span { Text = "K-Map", TextColor = Color.Yellow },
                new Span { Text = ", " }, new Span { Text = "Circuit", TextColor = Color.Yellow },
                new Span { Text = " and " }, new Span { Text = "Canonical Forms", TextColor = Color.Yellow },
                new Span { Text = Environment.NewLine + "Tap Home for more options." }, }
        }, Color.Green);

        private async Task Show(Tuple<FormattedString, Color> toastType)
        {
            Text = toastType.Item1;
            BackgroundColor = toastType.Item2;
            // Opacity goes to 0 before the view is made visible, so it fades in over 250 ms
            // instead of flashing at full opacity.
            Opacity = 0;
            IsVisible = true;
            await this.FadeTo(1, 250);
        }

        private async Task Hide()
        {
            // Opacity is reset to 1 so the fade runs from fully opaque, and IsVisible is cleared
            // only after the fade ends.
            Opacity = 1;
            await this.FadeTo(0, 250);
            IsVisible = false;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            // For example, TotalWidth 1024 gives 800 - 20 = 780, while TotalWidth 400 with Width
            // 400 gives 380.
            base.OnSizeAllocated(width, height);
            // maximum width for toast = 800, otherwise its too wide for an iPad
            RootPanel.WidthRequest = ((UIService.TotalWidth > 800 ? 800 : Width) - 20);
        }
    }
}
