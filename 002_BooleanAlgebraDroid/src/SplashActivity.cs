/*
 * Launcher activity that applies the splash theme and immediately opens MainActivity.
 */
using Android.App;
using Android.OS;

namespace BooleanAlgebra.Droid {
    /// <summary>
    /// NoHistory keeps the splash off the back stack, so Back from MainActivity skips it.
    /// </summary>
    [Activity(Label = "Boolean Algebra", Theme = "@style/Theme.Splash", MainLauncher = true, NoHistory = true)]
    public class SplashActivity : Activity {
        protected override void OnCreate(Bundle savedInstanceState) {
            Window.ClearFlags(Android.Views.WindowManagerFlags.Fullscreen);
            base.OnCreate(savedInstanceState);

            this.StartActivity(typeof(MainActivity));
        }
    }
}
