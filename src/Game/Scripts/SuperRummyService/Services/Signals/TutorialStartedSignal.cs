/*
 * StrangeIoC signal types for tutorial events: three carry two int values, one an array of grid
 * cells and one an array of grid positions.
 */
using Assets.Game.Scripts.SuperRummyService.VOs;
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Game.Scripts.SuperRummyService.Services.Signals
{
    public class TutorialStartedSignal : Signal<int, int> {   }
    public class TutorialCompletedSignal : Signal<int, int> { }
    public class TutorialStepChangedSignal : Signal<int, int> { }
    public class TutorialTilesPlacedSignal : Signal<GridCellVO[]> { }

    public class TutorialHighlightSignal : Signal<GridPositionVO[]> { }
}
