/*
 * Strange signal carrying the new GameState after the State property changes.
 */
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Game.Scripts.SuperRummyService.Models.Signals
{
    public class GameStateChangedSignal : Signal<GameState>
    {
    }
}
