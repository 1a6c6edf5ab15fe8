// Stand-in for AMR.Enums.AMRSDKBannerPosition (AdMost mediation SDK, absent here); it lives only in AMR.Enums.
namespace AMR.Enums
{
    public enum AMRSDKBannerPosition
    {
        Top,
        Bottom,
        Center
    }
}
