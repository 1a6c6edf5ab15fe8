// Stand-in for GoogleMobileAds.Api.CustomNativeTemplateAd (Google Mobile Ads plugin, absent here): only the type is
// named, by src/GoogleMobileAds/Api/CustomNativeEventArgs.cs.
namespace GoogleMobileAds.Api
{
    public class CustomNativeTemplateAd
    {
    }
}
