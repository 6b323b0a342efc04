// Stand-in for the Google Mobile Ads plug-in's API types, empty: the game only names them in the
// client interfaces under src/GoogleMobileAds, and no ad service is rebuilt.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest { }
    public class AdFailedToLoadEventArgs : EventArgs { }
    public class CustomNativeEventArgs : EventArgs { }
}
