namespace GoogleMobileAds.Common
{
    using System.Collections.Generic;

    // Interface between platform-specific and platform-independent custom native template ad code.
    public interface ICustomNativeTemplateClient
    {
        string GetTemplateId();

        byte[] GetImageByteArray(string key);

        List<string> GetAvailableAssetNames();

        string GetText(string key);

        void PerformClick(string assetName);

        void RecordImpression();
    }
}
