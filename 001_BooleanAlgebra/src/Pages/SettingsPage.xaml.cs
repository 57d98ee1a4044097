/*
 * A settings view that binds its own bindable properties to its XAML controls and writes every
 * change into the shared static state of ThemeService. Each change callback turns a slider-style
 * double into a color or opacity, stores it on ThemeService and then calls
 * ThemeService.UpdateTheme so the new values take effect. The theme choice goes the same way, and
 * it also sets the application's UserAppTheme. Load reads the stored theme back into
 * ThemeSelection, so the picker shows the current choice.
 */
using BooleanAlgebra.Controls;
using BooleanAlgebra.Services;

using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BooleanAlgebra.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : ContentView, IPage
    {
        public static readonly BindableProperty DarkBackColorProperty =
            BindableProperty.Create(nameof(DarkBackColor), typeof(double), typeof(SettingsPage), 1.0, BindingMode.TwoWay, null, null, DarkBackColorChanged);

        public static readonly BindableProperty LightBackColorProperty =
            BindableProperty.Create(nameof(LightBackColor), typeof(double), typeof(SettingsPage), 1.0, BindingMode.TwoWay, null, null, LightBackColorChanged);

        public static readonly BindableProperty DarkTextColorProperty =
            BindableProperty.Create(nameof(DarkTextColor), typeof(double), typeof(SettingsPage), 1.0, BindingMode.TwoWay, null, null, DarkTextColorChanged);

        public static readonly BindableProperty LightTextColorProperty =
            BindableProperty.Create(nameof(LightTextColor), typeof(double), typeof(SettingsPage), 1.0, BindingMode.TwoWay, null, null, LightTextColorChanged);

        /// <summary>
        /// Stored as object holding "dark", "light" or "system"; ThemeChanged converts it to a
        /// string before applying it.
        /// </summary>
        public static readonly BindableProperty ThemeSelectionProperty =
            BindableProperty.Create(nameof(ThemeSelection), typeof(object), typeof(SettingsPage), "system", BindingMode.TwoWay, null, null, ThemeChanged);

        public bool Editable { get; set; }

        public bool CanMaximized { get; set; }

        public IconTypes IconType { get; set; } = IconTypes.SETTINGS;

        public Task Load()
        {
            // Any stored value other than "dark" or "light", including null, shows as "system".
            ThemeSelection = (ThemeService.SelectedTheme == "dark") ? "dark" : (ThemeService.SelectedTheme == "light") ? "light" : "system";

            return Task.CompletedTask;
        }

        public double DarkBackColor
        {
            get { return (double)GetValue(DarkBackColorProperty); }
            set { SetValue(DarkBackColorProperty, value); }
        }

        public double LightBackColor
        {
            get { return (double)GetValue(LightBackColorProperty); }
            set { SetValue(LightBackColorProperty, value); }
        }

        public double DarkTextColor
        {
            get { return (double)GetValue(DarkTextColorProperty); }
            set { SetValue(DarkTextColorProperty, value); }
        }

        public double LightTextColor
        {
            get { return (double)GetValue(LightTextColorProperty); }
            set { SetValue(LightTextColorProperty, value); }
        }

        public object ThemeSelection
        {
            get { return GetValue(ThemeSelectionProperty); }
            set { SetValue(ThemeSelectionProperty, value); }
        }

        private static void ThemeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is SettingsPage settings) settings.UpdateTheme(newValue?.ToString());
        }

        public SettingsPage()
        {
            InitializeComponent();

            // The view is its own binding context, so the TwoWay properties above bind directly to
            // its controls.
            BindingContext = this;
        }

        private void UpdateTheme(string value)
        {
            // Only "dark" and "light" force a theme; "system", null or any other string leaves it
            // Unspecified so the OS theme applies.
            Application.Current.UserAppTheme = (value == "dark") ? OSAppTheme.Dark : (value == "light") ? OSAppTheme.Light : OSAppTheme.Unspecified;

            // The raw value is stored before UpdateTheme runs, so ThemeService sees the new
            // selection when it refreshes.
            ThemeService.SelectedTheme = value;
            ThemeService.UpdateTheme();
        }

        private static void LightTextColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != null && newValue is double value)
            {
                // Inverted: 1.0 gives black text on the light theme, and 0.25 gives gray 0.75.
                ThemeService.LightLabelColor = Color.FromRgb(1.0 - value, 1.0 - value, 1.0 - value);
                ThemeService.UpdateTheme();
            }
        }

        private static void DarkTextColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != null && newValue is double value)
            {
                // Not inverted: 1.0 gives white text on the dark theme.
                ThemeService.DarkLabelColor = Color.FromRgb(value, value, value);
                ThemeService.UpdateTheme();
            }
        }

        private static void LightBackColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != null && newValue is double value)
            {
                // Values up to 1.0 give a gray of that level; above 1.0 the color stays white.
                ThemeService.LightBackgroundColor = (value <= 1.0) ? Color.FromRgb(value, value, value) : Color.White;
                // Up to 1.0 the opacity stays 0.5; above it falls by the excess, so 1.2 gives 0.3.
                ThemeService.LightBackOpacity = 0.5 - (value <= 1.0 ? 0.0 : value - 1.0);
                ThemeService.UpdateTheme();
            }
        }

        private static void DarkBackColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != null && newValue is double value)
            {
                // Inverted, so 1.0 gives black; above 1.0 the color stays black and only the
                // opacity changes.
                ThemeService.DarkBackgroundColor = (value <= 1.0) ? Color.FromRgb(1.0 - value, 1.0 - value, 1.0 - value) : Color.Black;
                // Same opacity rule as the light background: 1.5 gives 0.0.
                ThemeService.DarkBackOpacity = 0.5 - (value <= 1.0 ? 0.0 : value - 1.0);
                ThemeService.UpdateTheme();
            }
        }
    }
}
