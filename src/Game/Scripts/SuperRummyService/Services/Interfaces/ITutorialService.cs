/*
 * Declares tutorial progress as read-only active, done, step and sub-step state plus settable
 * trash flags. It offers start and continue calls and queries for the current target tile, its
 * position, highlights and hand targets.
 */
using Assets.Game.Scripts.SuperRummyService.VOs;

namespace Assets.Game.Scripts.SuperRummyService.Services.Interfaces
{
  public interface ITutorialService
  {
    bool Active { get; }
    bool Done { get; }

    int Step { get; }
    int SubStep { get; }
    bool IsTrashShown { get; set; }
    bool IsTrashCompleted { get; set; }

    void Start();

    void Continue();

    bool IsStepForced();

    TileVO GetCurrentTarget();

    GridPositionVO GetCurrentTargetPosition();

    GridPositionVO[] GetCurrentHighlights();

    GridPositionVO[] GetCurrentHandTargets();
  }
}
