using Android.App;
using Android.OS;
using Android.Views;
using BooleanAlgebra.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace BooleanAlgebra.Droid
{
    /// <summary>
    /// Hosts the shared app. It is the head's INavigationService too: the action bar's up button
    /// shows while a page other than the main menu is open, and acts as Android's back.
    /// </summary>
    [Activity(Label = "Boolean Algebra", Theme = "@style/MainTheme")]
    public class MainActivity : FormsAppCompatActivity, INavigationService
    {
        public const string INTERSTITIAL_AD_UNIT_ID = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";

        public const string BANNER_AD_UNIT_ID = "YOUR_ADMOB_BANNER_AD_UNIT_ID";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);

            // The shared code asks DependencyService for these, so they are in place before App.
            InterstitialAdService.Initialize(this, INTERSTITIAL_AD_UNIT_ID);
            DependencyService.Register<IInterstitialAdService, InterstitialAdService>();
            DependencyService.RegisterSingleton<INavigationService>(this);

            LoadApplication(new App());
        }

        public void ShowBackButton(bool show)
        {
            SupportActionBar?.SetDisplayHomeAsUpEnabled(show);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                OnBackPressed();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }
    }
}
