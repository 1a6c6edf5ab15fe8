/*
 * Kinds of ad that IAdService takes, with None as the first value.
 */
namespace Assets.Core.AdService.Enums
{
    public enum AdType
    {
        None,
        Banner,
        Interstitial,
        Rewarded
    }
}
