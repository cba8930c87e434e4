/*
 * Names the three ad-consent states that the platform classes map their native replies onto.
 */
namespace TORVILOR
{
    public enum GDPRConsentStatus : int
    {
        SDK_NOT_INITIALIZED = 0,
        HAS_USER_CONSENT = 1,
        NO_USER_CONSENT = 2,
    }
}
