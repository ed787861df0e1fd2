/*
 * Contract for an ads client: app volume, muting and initialization.
 */
namespace GoogleMobileAds.Common
{
    public interface IMobileAdsClient
    {
        void SetApplicationVolume(float volume);

        void SetApplicationMuted(bool muted);

        // Initializes the Google mobile ad SDK.
        void Initialize(string appId);
    }
}
