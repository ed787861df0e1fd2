namespace GoogleMobileAds.Api
{
    /// A ad request gender.
    public enum Gender
    {
        // The unknown gender.
        Unknown = 0,

        // The male gender.
        Male = 1,

        // The female gender.
        Female = 2
    }
}
