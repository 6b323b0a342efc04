/// <summary>
/// Enumerations for banner position and type, GDPR consent state, ad kinds, mediation modes, ad
/// networks and platforms. The first four sit in the global namespace and the rest under
/// GleyMobileAds.
/// </summary>
public enum BannerPosition
{
    TOP = 0,
    BOTTOM = 1,
}

public enum BannerType
{
    Banner = 0,
    SmartBanner = 1,
}

public enum GDPRConsent
{
    /// <summary>
    /// Unset is 0, so a field of this type that was never assigned reads as Unset.
    /// </summary>
    Unset = 0,
    Accept = 1,
    Deny = 2,
}

public enum SupportedAdTypes
{
    None = 0,
    Banner = 1,
    Interstitial = 2,
    Rewarded = 3,
}

namespace GleyMobileAds
{
    public enum MediationTypes
    {
        Order = 0,
        Weight = 1,
    }

    [System.Serializable]
    public enum SupportedAdvertisers
    {
        Admob = 0,
        Vungle = 1,
        AdColony = 2,
        Chartboost = 3,
        Unity = 4,
        Heyzap = 5,
        AppLovin = 6,
    }

    public enum SupportedMediation
    {
        OrderMediation = 0,
        PercentMediation = 1,
    }

    public enum SupportedPlatforms
    {
        Android = 0,
        iOS = 1,
        Windows = 2,
    }
}
