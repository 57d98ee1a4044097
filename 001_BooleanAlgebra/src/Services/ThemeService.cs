/*
 * Keeps separate light and dark colours and back opacity, and applies the set matching the
 * requested theme to the application resources LabelColor, BackColor, HeaderColor and BackOpacity.
 * Initialize restores the saved values and the user's theme choice from
 * Application.Current.Properties, then applies the resources. UpdateTheme applies the resources
 * and writes every value back. Colours are stored as hex strings and opacities as doubles. Both
 * methods need Application.Current to exist.
 */
using Xamarin.Forms;
using Xamarin.Essentials;

namespace BooleanAlgebra.Services
{
    public static class ThemeService
    {
        public const double DefaultBackOpacity = 0.5;

        /// <summary>
        /// Persisted under the SelectedTheme key and turned back into UserAppTheme by Initialize.
        /// </summary>
        public static string SelectedTheme { get; set; } = "system";

        #region Theme Colors
        public static Color LightLabelColor { get; set; } = Color.Black;

        public static Color DarkLabelColor { get; set; } = Color.White;

        public static Color LightBackgroundColor { get; set; } = Color.White;

        public static Color DarkBackgroundColor { get; set; } = Color.Black;

        public static Color LightHeaderColor { get; set; } = Color.Navy;

        public static Color DarkHeaderColor { get; set; } = Color.Cyan;

        public static double DarkBackOpacity { get; set; } = DefaultBackOpacity;

        public static double LightBackOpacity { get; set; } = DefaultBackOpacity;
        #endregion

        public static void UpdateTheme()
        {
            // Only the set matching the current theme reaches the resources; both sets are saved
            // below.
            OSAppTheme appTheme = Application.Current.RequestedTheme;

            var bkColor = appTheme == OSAppTheme.Dark ? DarkBackgroundColor : LightBackgroundColor;
            var labelColor = appTheme == OSAppTheme.Dark ? DarkLabelColor : LightLabelColor;
            var headerColor = appTheme == OSAppTheme.Dark ? DarkHeaderColor : LightHeaderColor;
            var backOpacity = appTheme == OSAppTheme.Dark ? DarkBackOpacity : LightBackOpacity;
            // These four resource keys are the same ones Initialize writes, so the two calls agree
            // for the same settings.
            Application.Current.Resources["LabelColor"] = labelColor;
            Application.Current.Resources["BackColor"] = bkColor;
            Application.Current.Resources["HeaderColor"] = headerColor;
            Application.Current.Resources["BackOpacity"] = backOpacity;
            // The theme string is stored unchanged, so Initialize sees exactly "dark", "light" or
            // another value.
            Application.Current.Properties["SelectedTheme"] = SelectedTheme;

            // Colours go in as hex strings because Initialize reads them back with Color.FromHex;
            // opacities stay doubles and are matched by type on restore.
            Application.Current.Properties["LightLabelColor"] = LightLabelColor.ToHex();
            Application.Current.Properties["LightBackOpacity"] = LightBackOpacity;
            Application.Current.Properties["LightBackColor"] = LightBackgroundColor.ToHex();
            Application.Current.Properties["LightHeaderColor"] = LightHeaderColor.ToHex();

            Application.Current.Properties["DarkLabelColor"] = DarkLabelColor.ToHex();
            Application.Current.Properties["DarkBackOpacity"] = DarkBackOpacity;
            Application.Current.Properties["DarkBackColor"] = DarkBackgroundColor.ToHex();
            Application.Current.Properties["DarkHeaderColor"] = DarkHeaderColor.ToHex();
        }

        public static void Initialize()
        {
            // Each key is restored only if it is present and of the expected type; otherwise the
            // default stays, e.g. an opacity stored as an int would be ignored.
            if (Application.Current.Properties.TryGetValue("SelectedTheme", out var theme) && theme is string strTheme)
            {
                // Any other saved string, including the default "system", becomes Unspecified so
                // the platform theme is followed.
                Application.Current.UserAppTheme = strTheme == "dark" ? OSAppTheme.Dark : strTheme == "light" ? OSAppTheme.Light : OSAppTheme.Unspecified;
                SelectedTheme = strTheme;
            }
            else
            {
                // With nothing saved, SelectedTheme keeps its default "system".
                Application.Current.UserAppTheme = OSAppTheme.Unspecified;
            }

            if (Application.Current.Properties.TryGetValue("LightLabelColor", out var lightLabelColor) && lightLabelColor is string strLightLabelColor)
            {
                LightLabelColor = Color.FromHex(strLightLabelColor);
            }

            if (Application.Current.Properties.TryGetValue("LightBackColor", out var lightBackgroundColor) && lightBackgroundColor is string strLightBackColor)
            {
                LightBackgroundColor = Color.FromHex(strLightBackColor);
            }

            if (Application.Current.Properties.TryGetValue("LightHeaderColor", out var lightHeaderColor) && lightHeaderColor is string strLightHeaderColor)
            {
                LightHeaderColor = Color.FromHex(strLightHeaderColor);
            }

            if (Application.Current.Properties.TryGetValue("LightBackOpacity", out var lightBackOpacity) && lightBackOpacity is double dLightBackOpacity)
            {
                LightBackOpacity = dLightBackOpacity;
            }

            if (Application.Current.Properties.TryGetValue("DarkLabelColor", out var darkLabelColor) && darkLabelColor is string strDarkLabelColor)
            {
                DarkLabelColor = Color.FromHex(strDarkLabelColor);
            }

            if (Application.Current.Properties.TryGetValue("DarkBackColor", out var darkBackgroundColor) && darkBackgroundColor is string strDarkBackColor)
            {
                DarkBackgroundColor = Color.FromHex(strDarkBackColor);
            }

            if (Application.Current.Properties.TryGetValue("DarkHeaderColor", out var darkHeaderColor) && darkHeaderColor is string strDarkHeaderColor)
            {
                DarkHeaderColor = Color.FromHex(strDarkHeaderColor);
            }

            if (Application.Current.Properties.TryGetValue("DarkBackOpacity", out var darkBackOpacity) && darkBackOpacity is double dDarkBackOpacity)
            {
                DarkBackOpacity = dDarkBackOpacity;
            }

            // Read after UserAppTheme is set above; Xamarin.Forms reports that choice here in
            // place of the system theme when it is not Unspecified.
            OSAppTheme appTheme = Application.Current.RequestedTheme;

            var bkColor = appTheme == OSAppTheme.Dark ? DarkBackgroundColor : LightBackgroundColor;
            var labelColor = appTheme == OSAppTheme.Dark ? DarkLabelColor : LightLabelColor;
            var headerColor = appTheme == OSAppTheme.Dark ? DarkHeaderColor : LightHeaderColor;
            var backOpacity = appTheme == OSAppTheme.Dark ? DarkBackOpacity : LightBackOpacity;
            // Unlike UpdateTheme, nothing is written back to Properties here.
            Application.Current.Resources["LabelColor"] = labelColor;
            Application.Current.Resources["BackColor"] = bkColor;
            Application.Current.Resources["HeaderColor"] = headerColor;
            Application.Current.Resources["BackOpacity"] = backOpacity;
        }
    }
}
