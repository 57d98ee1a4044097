/*
 * Contract to load and show an interstitial ad, with load and close events.
 */
using System;

namespace BooleanAlgebra.Services
{
    public interface IInterstitialAdService
    {
        event Action<bool> AdLoaded;
        event Action AdClosed;

        void LoadAd();
        void ShowAd();
    }
}
