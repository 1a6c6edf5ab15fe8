/*
 * Signal carrying an array of 2D positions for tile containers.
 */
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;
using UnityEngine;

namespace Assets.Game.Scripts.Signals
{
    public class UpdateTileContainerPositionsSignal : Signal<Vector2[]>
    {
    }
}
