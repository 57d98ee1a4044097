/*
 * Gates interstitial ads behind a call counter. The platform ad service is resolved once and its
 * load status is tracked. A request shows an ad only when one is loaded and it is the third or
 * later request since the last shown ad. Otherwise, or once the ad closes, Resume reports the icon
 * type so callers can continue.
 */
using BooleanAlgebra.Controls;
using System;
using Xamarin.Forms;

namespace BooleanAlgebra.Services
{
    public static class AdService
    {
        static IInterstitialAdService _interstitialAdService;

        static bool _adLoaded;

        static int _count;

        static IconTypes _iconType;

        public static event Action<IconTypes> Resume;
        static AdService()
        {
            _interstitialAdService = DependencyService.Get<IInterstitialAdService>();
            if (_interstitialAdService != null)
            {
                _interstitialAdService.AdLoaded += _interstitialAdService_AdLoaded;
                _interstitialAdService.AdClosed += _interstitialAdService_AdClosed;
            }
        }

        public static void Initialize()
        {
            _interstitialAdService?.LoadAd();
        }

        public static void ShowAd(IconTypes iconType)
        {
            _iconType = iconType;
            _count++;
            // While no ad is loaded the count keeps rising, so the first call after loading shows
            // one.
            if (_adLoaded && _count > 2)
            {
                _interstitialAdService?.ShowAd();
                _count = 0;
            }
            else
            {
                Resume?.Invoke(iconType);
            }
        }

        private static void _interstitialAdService_AdLoaded(bool status)
        {
            _adLoaded = status;
        }

        private static void _interstitialAdService_AdClosed()
        {
            Resume?.Invoke(_iconType);
        }
    }
}
