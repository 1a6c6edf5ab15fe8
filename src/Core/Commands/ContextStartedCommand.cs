/*
 * Command whose Execute does nothing. The attribute keeps tooling from reporting the override as
 * unused.
 */
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;

using JetBrains.Annotations;

namespace Assets.Core.Commands
{
    internal class ContextStartedCommand: Command
    {
        #region Methods

        [UsedImplicitly]
        public override void Execute()
        {
        }

        #endregion
    }
}
