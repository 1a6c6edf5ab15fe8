/*
 * Screen placements for an ad, with None as the first value.
 */
namespace Assets.Core.AdService.Enums
{
    public enum AdPosition
    {
        None,
        Top,
        Bottom,
        Center
    }
}
