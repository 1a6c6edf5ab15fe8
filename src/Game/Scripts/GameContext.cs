/*
 * Sets up the game's StrangeIoC wiring: shared signals, the commands that signals trigger and the
 * mediators attached to views. mapBindings lets the base context and the drag-input and rummy
 * service configs bind first, then adds the game's own bindings. Signals bound CrossContext are
 * shared with other contexts, so code there can dispatch or hear the same instances. OnRemove runs
 * the base cleanup, then unbinds the service configs and the game's signal, command and mediation
 * bindings.
 */
using Assets.Core;
using Assets.Core.Signals;
using Assets.Game.Scripts.Commands;
using Assets.Game.Scripts.DragInputService;
using Assets.Game.Scripts.Signals;
using Assets.Game.Scripts.SuperRummyService;
using Assets.Game.Scripts.Views;
using Assets.StrangeIoC.scripts.strange.extensions.context.api;
using UnityEngine;

namespace Assets.Game.Scripts
{
    internal class GameContext : SignalContext
    {
        public GameContext(MonoBehaviour view) : base(view)
        {
        }

        public GameContext(MonoBehaviour view, ContextStartupFlags flags) : base(view, flags)
        {
        }

        protected override void mapBindings()
        {
            base.mapBindings();

            DragInputServiceConfig.Bind(this);
            SuperRummyServiceConfig.Bind(this);

            // Once() removes this binding after its first run, so InitGameCommand runs a single
            // time at context start.
            commandBinder.GetBinding<ContextStartedSignal>().To<InitGameCommand>().Once();

            // ToSingleton gives every injection point the same instance, so one dispatch reaches
            // every listener of that type.
            injectionBinder.Bind<TileDroppedToGridSignal>().ToSingleton().CrossContext();
            injectionBinder.Bind<TileDroppedToTrashSignal>().ToSingleton().CrossContext();
            injectionBinder.Bind<TileDroppedToMoveIndicatorSignal>().ToSingleton().CrossContext();
            injectionBinder.Bind<TileDragStartedSignal>().ToSingleton().CrossContext();
            injectionBinder.Bind<TileDragEndedSignal>().ToSingleton().CrossContext();
            injectionBinder.Bind<BoosterDragStartedSignal>().ToSingleton().CrossContext();
            injectionBinder.Bind<BoosterDragEndedSignal>().ToSingleton().CrossContext();
            injectionBinder.Bind<BoosterUsedSignal>().ToSingleton().CrossContext();
            injectionBinder.Bind<UpdateTileContainerPositionsSignal>().ToSingleton().CrossContext();
            injectionBinder.Bind<ScoreAppliedSignal>().ToSingleton().CrossContext();

            commandBinder.Bind<TileDropFailedSignal>().To<TileDropFailedCommand>();
            commandBinder.Bind<DropTileToGridSignal>().To<DropTileToGridCommand>();
            commandBinder.Bind<DropTileToTrashSignal>().To<DropTileToTrashCommand>();
            // Also bound above for injection; here its dispatch additionally runs
            // FindMatchesCommand.
            commandBinder.Bind<TileDroppedToGridSignal>().To<FindMatchesCommand>();
            // InSequence makes GiveScoreCommand finish before RunGameFlowCommand runs.
            commandBinder.Bind<GridVisuallyProcessedSignal>().InSequence().To<GiveScoreCommand>().To<RunGameFlowCommand>();

            // Each mediator is created when its view registers with this context.
            mediationBinder.Bind<GameView>().To<GameViewMediator>();
            mediationBinder.Bind<GridView>().To<GridViewMediator>();
            mediationBinder.Bind<GridTileView>().To<GridTileViewMediator>();
            mediationBinder.Bind<TileView>().To<TileViewMediator>();
            mediationBinder.Bind<TileContainerView>().To<TileContainerViewMediator>();
            mediationBinder.Bind<GameCanvasView>().To<GameCanvasViewMediator>();
            mediationBinder.Bind<TutorialView>().To<TutorialViewMediator>();
        }

        public override void OnRemove()
        {
            base.OnRemove();

            // The service configs are unbound with the same context that bound them in
            // mapBindings.
            DragInputServiceConfig.Unbind(this);
            SuperRummyServiceConfig.Unbind(this);
            
            injectionBinder.Unbind<TileDroppedToGridSignal>();
            injectionBinder.Unbind<TileDroppedToTrashSignal>();
            injectionBinder.Unbind<TileDroppedToMoveIndicatorSignal>();
            injectionBinder.Unbind<TileDragStartedSignal>();
            injectionBinder.Unbind<TileDragEndedSignal>();
            injectionBinder.Unbind<BoosterDragStartedSignal>();
            injectionBinder.Unbind<BoosterDragEndedSignal>();
            injectionBinder.Unbind<BoosterUsedSignal>();
            injectionBinder.Unbind<UpdateTileContainerPositionsSignal>();
            injectionBinder.Unbind<ScoreAppliedSignal>();
            
            commandBinder.Unbind<TileDropFailedSignal>();
            commandBinder.Unbind<DropTileToGridSignal>();
            commandBinder.Unbind<DropTileToTrashSignal>();
            commandBinder.Unbind<TileDroppedToGridSignal>();
            commandBinder.Unbind<GridVisuallyProcessedSignal>();

            mediationBinder.Unbind<GameView>();
            mediationBinder.Unbind<GridView>();
            mediationBinder.Unbind<GridTileView>();
            mediationBinder.Unbind<TileView>();
            mediationBinder.Unbind<TileContainerView>();
            mediationBinder.Unbind<GameCanvasView>();
            mediationBinder.Unbind<TutorialView>();
        }
    }
}
