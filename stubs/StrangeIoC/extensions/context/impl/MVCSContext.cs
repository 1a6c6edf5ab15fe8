// Replacement of StrangeIoC's implementation (absent here): a context with injection, signal command and mediation
// binders. The first context made owns the shared cross-context binder; later ones use it. It binds itself as IContext
// named CONTEXT and its view's GameObject named CONTEXT_VIEW, sets itself on its ContextView, then (AUTOMATIC) maps
// its bindings and launches, all inside the constructor.
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.context.api;
using Assets.StrangeIoC.scripts.strange.extensions.injector.api;
using Assets.StrangeIoC.scripts.strange.extensions.injector.impl;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.api;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.StrangeIoC.scripts.strange.extensions.context.impl
{
    public class MVCSContext : IContext
    {
        internal static MVCSContext firstContext;

        // An engine reset (tests starting the app again) forgets the first context and so the shared bindings.
        static MVCSContext()
        {
            PlayerLoop.ResetHooks.Add(() => firstContext = null);
        }

        public MVCSContext(MonoBehaviour view, ContextStartupFlags flags)
        {
            var binder = new CrossContextInjectionBinder();
            binder.CrossContextBinder = firstContext == null
                ? new CrossContextInjectionBinder()
                : firstContext.injectionBinder.CrossContextBinder;
            firstContext = firstContext ?? this;
            injectionBinder = binder;
            commandBinder = new SignalCommandBinder(binder);
            mediationBinder = new MediationBinder(binder);
            injectionBinder.Bind<IContext>().ToValue(this).ToName(ContextKeys.CONTEXT);
            injectionBinder.Bind<GameObject>().ToValue(view.gameObject).ToName(ContextKeys.CONTEXT_VIEW);

            var contextView = view as IContextView;
            if (contextView != null)
            {
                contextView.context = this;
            }

            if ((flags & ContextStartupFlags.MANUAL_MAPPING) == 0)
            {
                mapBindings();
                if ((flags & ContextStartupFlags.MANUAL_LAUNCH) == 0)
                {
                    Launch();
                }
            }
        }

        public ICrossContextInjectionBinder injectionBinder { get; private set; }

        public SignalCommandBinder commandBinder { get; private set; }

        public IMediationBinder mediationBinder { get; private set; }

        public virtual void Launch()
        {
        }

        public virtual void OnRemove()
        {
            if (firstContext == this)
            {
                firstContext = null;
            }
        }

        protected virtual void mapBindings()
        {
        }
    }
}
