/*
 * The internet reachability values that the status service's Status holds.
 */
namespace Assets.Core.InternetStatusService.Services.Enums
{
    public enum InternetStatus
    {
        None,
        NotReachable,
        Reachable
    }
}
