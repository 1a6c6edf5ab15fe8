using Assets.Core.Commands;
using Assets.Core.Signals;
using Assets.StrangeIoC.scripts.strange.extensions.context.api;
using Assets.StrangeIoC.scripts.strange.extensions.context.impl;
using UnityEngine;

namespace Assets.Core
{
    /// <summary>
    /// Base of the app's contexts, driven by signals: starting the context dispatches its
    /// ContextStartedSignal, which runs ContextStartedCommand and whatever the derived context adds to
    /// that binding.
    /// </summary>
    public class SignalContext : MVCSContext
    {
        public SignalContext(MonoBehaviour view) : this(view, ContextStartupFlags.AUTOMATIC)
        {
        }

        public SignalContext(MonoBehaviour view, ContextStartupFlags flags) : base(view, flags)
        {
        }

        protected override void mapBindings()
        {
            base.mapBindings();

            commandBinder.Bind<ContextStartedSignal>().To<ContextStartedCommand>();
        }

        public override void Launch()
        {
            injectionBinder.GetInstance<ContextStartedSignal>().Dispatch();
        }
    }
}
