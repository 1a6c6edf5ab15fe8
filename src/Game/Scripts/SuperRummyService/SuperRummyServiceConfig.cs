/*
 * Registers the game's signals, models and services with the StrangeIoC injection binder, maps
 * four signals to commands, and Unbind removes the bindings again. Every injection binding is a
 * cross-context singleton. Each class that injects one of these types, in this context or in any
 * context sharing the cross-context injector, gets the same instance, created on first request.
 * Bind must run before anything injects these types. Unbind removes each binding by type, so the
 * two lists must be changed together when a type is added or removed.
 */
using Assets.Core;
using Assets.Game.Scripts.SuperRummyService.Commands;
using Assets.Game.Scripts.SuperRummyService.Models;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Models.Signals;
using Assets.Game.Scripts.SuperRummyService.Services;
using Assets.Game.Scripts.SuperRummyService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.Signals;
using Assets.StrangeIoC.scripts.strange.framework.api;

namespace Assets.Game.Scripts.SuperRummyService
{
    internal class SuperRummyServiceConfig
    {
        /// <summary>
        /// Bind&lt;T&gt;() with no To&lt;&gt; binds a type to itself, which is how each signal
        /// becomes one shared instance. To&lt;Impl&gt;() makes a request for the interface return
        /// the concrete class.
        /// </summary>
        public static void Bind(SignalContext context)
        {
            // Because these signals are singletons, a listener added by one class hears a dispatch
            // made by any other class that injects the same signal type.
            context.injectionBinder.Bind<GridCreatedSignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<GridDestroyedSignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<IGridModel>().To<GridModel>().ToSingleton().CrossContext();

            context.injectionBinder.Bind<GameStateChangedSignal>().ToSingleton().CrossContext();

            // These turn, level, score and lucky-number signals get no command mapping in this
            // method, so a dispatch reaches only the listeners that classes add to the shared
            // instance.
            context.injectionBinder.Bind<HasMoveRightSignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<MoveRightCountSignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<MoveUsedSignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<HasTrashRightSignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<TrashRightCountSignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<TrashUsedSignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<LevelUpSignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<LevelChangedSignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<ScoreChangedSignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<LuckyNumberLevelUpSignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<LuckyNumberLevelChangedSignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<BoosterLevelLoadedSignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<CheckPointLoadedSignal>().ToSingleton().CrossContext();
            // These models, like every service bound here, keep one instance whose state lasts for
            // as long as the binding exists.
            context.injectionBinder.Bind<IIngameModel>().To<IngameModel>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<ITileBucketModel>().To<TileBucketModel>().ToSingleton().CrossContext();

            context.injectionBinder.Bind<ITileGeneratorService>().To<TileGeneratorService>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<GameOverSignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<GameContinuesSignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<NextTilesGeneratedSignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<NextTileUsedSignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<LuckyNumberCellSelectedSignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<LuckyNumberCellPlacedSignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<LuckyNumberCellUsedSignal>().ToSingleton().CrossContext();
            
            // The class is written as Services.SuperRummyService because inside this namespace the
            // bare name SuperRummyService resolves to the enclosing namespace rather than to the
            // class.
            context.injectionBinder.Bind<ISuperRummyService>().To<Services.SuperRummyService>().ToSingleton().CrossContext();
            
            context.injectionBinder.Bind<MatchResultSignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<MatchResultAppliedSignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<FoundLastNumbersMatchSignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<IMatchService>().To<MatchService>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<IBoosterMatchService>().To<BoosterMatchService>().ToSingleton().CrossContext();

            context.injectionBinder.Bind<IngameTurnChangedSignal>().ToSingleton().CrossContext();
            // Stats model and save service share the same singleton lifetime, so anything they
            // hold stays in that one instance until Unbind drops the binding.
            context.injectionBinder.Bind<IIngameStatsModel>().To<IngameStatsModel>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<ISaveGameService>().To<SaveGameService>().ToSingleton().CrossContext();
            // The tutorial signals and service follow the same pattern: there is one shared
            // instance of each, visible to every context that shares the cross-context injector.
            context.injectionBinder.Bind<TutorialStartedSignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<TutorialStepChangedSignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<TutorialCompletedSignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<TutorialTilesPlacedSignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<TutorialHighlightSignal>().ToSingleton().CrossContext();
            context.injectionBinder.Bind<ITutorialService>().To<TutorialService>().ToSingleton().CrossContext();

            // Command mappings come after the injection bindings, so for the three signals already
            // bound above, the command binder listens on those same cross-context instances. Each
            // dispatch creates and runs a new instance of the mapped command. CheckGameFlowSignal
            // has no injection binding here, so the command binder supplies its instance.
            context.commandBinder.Bind<CheckGameFlowSignal>().To<CheckGameFlowCommand>();
            // When GridCreatedSignal is dispatched, its direct listeners are called and
            // SelectLuckyNumberWhenGridCreated also runs.
            context.commandBinder.Bind<GridCreatedSignal>().To<SelectLuckyNumberWhenGridCreated>();
            // GameContinuesSignal runs SaveGameCommand and GameOverSignal runs
            // SaveGameClearCommand, so any class that dispatches these injected signals also
            // triggers those commands.
            context.commandBinder.Bind<GameContinuesSignal>().To<SaveGameCommand>();
            context.commandBinder.Bind<GameOverSignal>().To<SaveGameClearCommand>();
        }


        /// <summary>
        /// Removes the injection bindings and the four command mappings created by Bind.
        /// </summary>
        public static void Unbind(SignalContext context)
        {
            // After a type is unbound, later injections of it cannot be resolved until Bind runs
            // again. References that classes already received stay with them.
            context.injectionBinder.Unbind<IIngameStatsModel>();
            context.injectionBinder.Unbind<GridCreatedSignal>();
            context.injectionBinder.Unbind<GridDestroyedSignal>();
            context.injectionBinder.Unbind<IGridModel>();
            context.injectionBinder.Unbind<GameStateChangedSignal>();

            context.injectionBinder.Unbind<HasMoveRightSignal>();
            context.injectionBinder.Unbind<MoveRightCountSignal>();
            context.injectionBinder.Unbind<MoveUsedSignal>();
            context.injectionBinder.Unbind<HasTrashRightSignal>();
            context.injectionBinder.Unbind<TrashRightCountSignal>();
            context.injectionBinder.Unbind<TrashUsedSignal>();
            context.injectionBinder.Unbind<LevelUpSignal>();
            context.injectionBinder.Unbind<LevelChangedSignal>();
            context.injectionBinder.Unbind<ScoreChangedSignal>();
            context.injectionBinder.Unbind<LuckyNumberLevelUpSignal>();
            context.injectionBinder.Unbind<LuckyNumberLevelChangedSignal>();
            context.injectionBinder.Unbind<BoosterLevelLoadedSignal>();
            context.injectionBinder.Unbind<CheckPointLoadedSignal>();
            context.injectionBinder.Unbind<IIngameModel>();
            context.injectionBinder.Unbind<ITileBucketModel>();

            context.injectionBinder.Unbind<ITileGeneratorService>();
            context.injectionBinder.Unbind<GameOverSignal>();
            context.injectionBinder.Unbind<GameContinuesSignal>();
            context.injectionBinder.Unbind<NextTilesGeneratedSignal>();
            context.injectionBinder.Unbind<NextTileUsedSignal>();
            context.injectionBinder.Unbind<LuckyNumberCellSelectedSignal>();
            context.injectionBinder.Unbind<LuckyNumberCellPlacedSignal>();
            context.injectionBinder.Unbind<LuckyNumberCellUsedSignal>();

            context.injectionBinder.Unbind<ISuperRummyService>();
            context.injectionBinder.Unbind<MatchResultSignal>();
            context.injectionBinder.Unbind<MatchResultAppliedSignal>();
            context.injectionBinder.Unbind<FoundLastNumbersMatchSignal>();
            context.injectionBinder.Unbind<IMatchService>();
            context.injectionBinder.Unbind<IBoosterMatchService>();
            context.injectionBinder.Unbind<IngameTurnChangedSignal>();
            context.injectionBinder.Unbind<IIngameStatsModel>();
            context.injectionBinder.Unbind<ISaveGameService>();

            context.injectionBinder.Unbind<TutorialStartedSignal>();
            context.injectionBinder.Unbind<TutorialStepChangedSignal>();
            context.injectionBinder.Unbind<TutorialCompletedSignal>();
            context.injectionBinder.Unbind<TutorialTilesPlacedSignal>();
            context.injectionBinder.Unbind<TutorialHighlightSignal>();
            context.injectionBinder.Unbind<ITutorialService>();

            // Command mappings are removed through the command binder, separately from the
            // injection bindings above, so these signals stop triggering their commands.
            context.commandBinder.Unbind<CheckGameFlowSignal>();
            context.commandBinder.Unbind<GridCreatedSignal>();
            context.commandBinder.Unbind<GameContinuesSignal>();
            context.commandBinder.Unbind<GameOverSignal>();
        }
    }
}
