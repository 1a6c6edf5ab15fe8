// Imported by EditorAdService; the ad signals themselves live in Assets.Core.AdService.
namespace Assets.Core.AdService.Signals
{
}
