using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// One loaded custom native template ad. Asset names from GetAvailableAssetNames are the keys
    /// for the text, image and click calls.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        // Returns the template ID of the custom native template ad.
        string GetTemplateId();

        // Returns the image byte[]s that correspond to the key.
        byte[] GetImageByteArray(string key);

        // Returns the list of available assets within the template.
        List<string> GetAvailableAssetNames();

        // Gets the text that correspond to the key.
        string GetText(string key);

        // Performs a click on the asset specified by the key.
        void PerformClick(string assetName);

        // Records the impression of the ad that is managed by the
        // client.
        void RecordImpression();
    }
}
