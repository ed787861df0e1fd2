using System;

namespace GoogleMobileAds.Api
{
    #region Enum
    // The enumeration of native ad types.
    public enum NativeAdType
    {
        // Custom native template ad.
        CustomTemplate,
    }
    #endregion
}
