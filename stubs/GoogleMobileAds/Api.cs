// Stand-in for the ad SDK: the two types that src/GoogleMobileAds names and does not hold.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }
}
