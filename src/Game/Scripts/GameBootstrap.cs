/*
 * Scene entry point that survives scene loads and creates the game's context, which starts
 * automatically.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Game.Scripts
{
    internal class GameBootstrap : Assets.StrangeIoC.scripts.strange.extensions.context.impl.ContextView
    {
        [UsedImplicitly]
        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
            context = new GameContext(this, Assets.StrangeIoC.scripts.strange.extensions.context.api.ContextStartupFlags.AUTOMATIC);
        }
    }
}
