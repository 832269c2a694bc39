namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Settings here apply to the whole SDK, not to a single ad.
    /// </summary>
    public interface IMobileAdsClient
    {
        // Initialize the Google Mobile Ads SDK
        void Initialize(string appId);

        // Sets the Application's volume.
        void SetApplicationVolume(float volume);

        // Mutes the Application's audio.
        void SetApplicationMuted(bool muted);

        // Indicates whether the app will be paused when in background on iOS.
        void SetiOSAppPauseOnBackground(bool pause);
    }
}
