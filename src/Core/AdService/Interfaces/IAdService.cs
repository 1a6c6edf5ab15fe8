using Assets.Core.AdService.Enums;

namespace Assets.Core.AdService.Interfaces
{
    /// <summary>
    /// showWhenReady: show the ad as soon as it is loaded.
    /// </summary>
    public interface IAdService
    {
        bool IsReady(AdType type);
        bool IsShowing(AdType type);
        void Load(AdType type, bool showWhenReady = false);
        void Load(AdType type, AdPosition position, bool showWhenReady = false);
        void Show(AdType type);
        void Hide(AdType type);
        void SetBlocked(AdType type, bool status);
    }
}
