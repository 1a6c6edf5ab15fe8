/*
 * Carries whether any trash rights remain after the trash count changes.
 */
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Game.Scripts.SuperRummyService.Models.Signals
{
    public class HasTrashRightSignal : Signal<bool>
    {
    }
}
