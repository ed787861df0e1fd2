using System.Collections.Generic;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Interface for the bridge to control a custom native template ad.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        /// <summary>
        /// Gets the template identifier for the ad.
        /// </summary>
        /// <returns>The identifier.</returns>
        string GetTemplateId();

        /// <summary>
        /// Returns an image for the asset identified by the specified key.
        /// </summary>
        /// <returns>An array containing the image data of the asset.</returns>
        /// <param name="key">Asset identifier.</param>
        byte[] GetImageByteArray(string key);

        /// <summary>
        /// Returns the available asset names.
        /// </summary>
        /// <returns>Available asset names.</returns>
        List<string> GetAvailableAssetNames();

        /// <summary>
        /// Returns a simple string asset for the identifier.
        /// </summary>
        /// <returns>A simple string asset.</returns>
        /// <param name="key">Asset identifier.</param>
        string GetText(string key);

        /// <summary>
        /// Handles a click on an asset.
        /// </summary>
        /// <param name="assetName">Asset name.</param>
        void PerformClick(string assetName);

        /// <summary>
        /// Records an impression.
        /// </summary>
        void RecordImpression();
    }
}
