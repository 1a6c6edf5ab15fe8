/*
 * Builds the StrangeIoC injection graph for the main game context and removes most of it again
 * when the context goes away. mapBindings registers the core service configs, then shared signals,
 * models and services, then signal-to-command chains, and last the view-to-mediator pairs.
 * ContextStartedSignal drives startup through a one-shot ordered chain of commands.
 * ApplicationInitedSignal fans out to SDK and login setup in parallel. Bindings marked
 * CrossContext live in the cross-context injector, so other contexts share the same singleton
 * instances, while the rest are visible only inside this context. OnRemove first lets the base
 * class clean up, then unbinds.
 */
using Assets.Core;
using Assets.Core.ActionQueueService;
using Assets.Core.AdService;
using Assets.Core.AdService.Services;
using Assets.Core.AnalyticsService;
using Assets.Core.AnalyticsService.Adapters;
using Assets.Core.AnalyticsService.Services.Interfaces;
using Assets.Core.AudioService;
using Assets.Core.GeoIpService;
using Assets.Core.GeoIpService.Services;
using Assets.Core.InternetStatusService;
using Assets.Core.IAPService;
using Assets.Core.LocalizationService;
using Assets.Core.OneSignalService;
using Assets.Core.PersistenceService;
using Assets.Core.PersistenceService.Services;
using Assets.Core.PlatformGameService;
using Assets.Core.RoutineRunnerService;
using Assets.Core.ShareService;
using Assets.Core.Signals;
using Assets.Core.ViewManagerService;
using Assets.Core.ViewManagerService.Signals;
using Assets.Main.Scripts.Commands;
using Assets.Main.Scripts.Models;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Services;
using Assets.Main.Scripts.Services.Interfaces;
using Assets.Main.Scripts.Services.Signals;
using Assets.Main.Scripts.Signals;
using Assets.Main.Scripts.Views;
using Assets.StrangeIoC.scripts.strange.extensions.context.api;
using UnityEngine;

namespace Assets.Main.Scripts
{
    /// <summary>
    /// Root context for the main scene: holds every game binding and is built from the
    /// MonoBehaviour passed in as its view.
    /// </summary>
    internal class Context : SignalContext
    {
        /// <summary>
        /// Uses the base class's default startup flags, so mapping and launch follow the context's
        /// normal automatic order.
        /// </summary>
        public Context(MonoBehaviour view) : base(view)
        {
        }

        /// <summary>
        /// Passes the flags through unchanged, so the caller can choose which startup steps run
        /// automatically instead of using the defaults.
        /// </summary>
        public Context(MonoBehaviour view, ContextStartupFlags flags) : base(view, flags)
        {
        }

        /// <summary>
        /// Called by the context during startup to fill the injection, command and mediation
        /// binders; everything bound here must exist before signals fire or views register.
        /// </summary>
        protected override void mapBindings()
        {
            // Runs the base mappings first, so the signal command binder and the base bindings
            // exist before the game bindings below are added on top of them.
            base.mapBindings();

            //Core
            ActionQueueConfig.Bind(this);
            // Each Config.Bind call registers one core service's bindings on this context; the
            // services come before the game bindings that may inject them.
            InternetStatusConfig.Bind(this);
            LocalizationConfig.Bind(this);
            // The type argument picks the storage implementation, here the PlayerPrefs-backed
            // service, behind the persistence interface.
            PersistenceServiceConfig.Bind<PlayerPrefsService>(this);
            // Registers the routine runner service's bindings on this context.
            RoutineRunnerServiceConfig.Bind(this);
            // Registers the view manager's bindings; the mediator pairs at the end of this method
            // rely on views being managed.
            ViewManagerConfig.Bind(this);
            // Registers the audio service's bindings on this context.
            AudioServiceConfig.Bind(this);
            
            // Hands one new instance of each of four analytics adapters to the analytics binding;
            // what the config does with each adapter is decided inside it.
            AnalyticsConfig.Bind(
                this,
                new FabricAnswersAdapter(),
                new FacebookAnalyticsAdapter(),
                new FirebaseAnalyticsAdapter(),
                new UnityAnalyticsAdapter() 
            );
        
            // Registers the share service's bindings on this context.
            ShareServiceConfig.Bind(this);
            // Registers the platform game service's bindings on this context.
            PlatformGameServiceConfig.Bind(this);
            // Registers the in-app purchase service's bindings on this context.
            IAPServiceConfig.Bind(this);

            // Registers the OneSignal service's bindings on this context.
            OneSignalServiceConfig.Bind(this);
            // As with persistence, the type argument picks the concrete ad service and geo-IP
            // service bound here.
            AdServiceConfig.Bind<AdMostAdService>(this);
            // Registers the geo-IP lookup bound to the service type given as the type argument.
            GeoIpConfig.Bind<FreeGeoIpNetService>(this);

            //Game
            injectionBinder.Bind<GiveDiamondsSignal>().ToSingleton().CrossContext();

            // Each ToSingleton signal binding means every injection gets the same signal instance,
            // so a listener added in one place hears a dispatch from any other place.
            injectionBinder.Bind<NoAdsStatusChangedSignal>().ToSingleton().CrossContext();
            // Shares one diamonds-changed signal across contexts; it is also bound to a command
            // further down.
            injectionBinder.Bind<DiamondsChangedSignal>().ToSingleton().CrossContext();

            // Shares one max-level-changed signal instance across contexts.
            injectionBinder.Bind<MaxLevelChangedSignal>().ToSingleton().CrossContext();
            // Shared across contexts and also bound to the high-score reporting chain further
            // down.
            injectionBinder.Bind<HighScoreChangedSignal>().ToSingleton().CrossContext();
            // Shared across contexts and also bound to the total-score reporting command further
            // down.
            injectionBinder.Bind<TotalScoreChangedSignal>().ToSingleton().CrossContext();

            // Shares the advertising-id ready signal across contexts.
            injectionBinder.Bind<AdvertisingIdReadySignal>().ToSingleton().CrossContext();
            // Shared across contexts; the changed signal also triggers the OneSignal tag command
            // further down.
            injectionBinder.Bind<AdvertisingIdChangedSignal>().ToSingleton().CrossContext();

            // Shares the trashes-changed signal across contexts.
            injectionBinder.Bind<TrashesChangedSignal>().ToSingleton().CrossContext();
            // Shares the moves-changed signal across contexts.
            injectionBinder.Bind<MovesChangedSignal>().ToSingleton().CrossContext();

            // Binds the interface to one shared ApplicationModel, so every context that injects
            // IApplicationModel reads and writes the same state.
            injectionBinder.Bind<IApplicationModel>().To<ApplicationModel>().ToSingleton().CrossContext();

            //DailyBonus
            injectionBinder.Bind<DailyBonusReadySignal>().ToSingleton().CrossContext();
            // Shares the daily-bonus collected signal across contexts.
            injectionBinder.Bind<DailyBonusCollectedSignal>().ToSingleton().CrossContext();
            // Without CrossContext this service singleton can be injected only inside this
            // context, unlike its two signals above.
            injectionBinder.Bind<IDailyBonusService>().To<DailyBonusService>().ToSingleton();

            //RewardedVideo
            injectionBinder.Bind<RewardedVideoReadySignal>().ToSingleton().CrossContext();
            // Shares the rewarded-video collected signal across contexts.
            injectionBinder.Bind<RewardedVideoCollectedSignal>().ToSingleton().CrossContext();
            // Like the daily bonus service, this timer service is bound only for this context.
            injectionBinder.Bind<IRewardedVideoTimerService>().To<RewardedVideoTimerService>().ToSingleton();

            //Firebase
            injectionBinder.Bind<FirebaseUserDataUpdatedSignal>().ToSingleton().CrossContext();
            // Shares one Firebase service across contexts.
            injectionBinder.Bind<IFirebaseService>().To<FirebaseService>().ToSingleton().CrossContext();

            //Badge
            injectionBinder.Bind<IBadgeModel>().To<BadgeModel>().ToSingleton().CrossContext();

            //Checkpoint
            injectionBinder.Bind<ICheckpointModel>().To<CheckpointModel>().ToSingleton().CrossContext(); 

            //Leaderboard
            injectionBinder.Bind<LeaderboardReadySignal>().ToSingleton().CrossContext();
            // Shares the leaderboard order-changed signal across contexts.
            injectionBinder.Bind<LeaderboardOrderChangedSignal>().ToSingleton().CrossContext();
            // Shares the in-game leaderboard ready signal across contexts.
            injectionBinder.Bind<IngameLeaderboardReadySignal>().ToSingleton().CrossContext();
            // Shares one leaderboard service across contexts.
            injectionBinder.Bind<ILeaderboardService>().To<LeaderboardService>().ToSingleton().CrossContext();

            //UserDetails
            injectionBinder.Bind<IUserDetailsModel>().To<UserDetailsModel>().ToSingleton().CrossContext();

            //AdTimer
            injectionBinder.Bind<AdTimerTickSignal>().ToSingleton().CrossContext();
            // Shares the ad timer done signal across contexts.
            injectionBinder.Bind<AdTimerDoneSignal>().ToSingleton().CrossContext();
            // The ad timer service is bound only for this context, while its tick and done signals
            // are cross-context.
            injectionBinder.Bind<IAdTimerService>().To<AdTimerService>().ToSingleton();

            //GameSignals
            injectionBinder.Bind<GameCreatedSignal>().ToSingleton();
            // Game creation, failure, destruction and restart signals are singletons for this
            // context only; GameCreatedSignal also starts StartGameCommand further down.
            injectionBinder.Bind<GameCreateFailedSignal>().ToSingleton();
            // Bound only for this context, like the other game lifecycle signals.
            injectionBinder.Bind<GameDestroyedSignal>().ToSingleton();
            // Bound only for this context, like the other game lifecycle signals.
            injectionBinder.Bind<GameRestartedSignal>().ToSingleton();
            // The game signals from here on are cross-context, so other contexts can dispatch or
            // hear them.
            injectionBinder.Bind<GameContextReadySignal>().ToSingleton().CrossContext();
            // Shares the hide-tutorial-hand signal across contexts.
            injectionBinder.Bind<HideTutorialHandSignal>().ToSingleton().CrossContext();
            // Shares the pause signal across contexts.
            injectionBinder.Bind<PauseGameSignal>().ToSingleton().CrossContext();
            // Shared across contexts and also bound to RestartGameCommand further down.
            injectionBinder.Bind<RestartGameSignal>().ToSingleton().CrossContext();

            //Facebook
            injectionBinder.Bind<FacebookLoginSignal>().ToSingleton().CrossContext();
            // Shared across contexts; the login result fans out to four commands further down.
            injectionBinder.Bind<FacebookLoginResultSignal>().ToSingleton().CrossContext();
            // Shares the Facebook reward signal across contexts.
            injectionBinder.Bind<FacebookRewardGivedSignal>().ToSingleton().CrossContext();

            // Boot chain: InSequence runs these commands one after another in the listed order, so
            // a later step starts only after the one before it finishes. Once removes the binding
            // after its first run, so the boot steps are not repeated if the signal fires again.
            commandBinder
                .GetBinding<ContextStartedSignal>()
                .InSequence()
                .To<GetAdIdCommand>()
                .To<InitFirebaseRemoteConfigCommand>()
                .To<FetchFirebaseRemoteConfigCommand>()
                .To<InitViewsCommand>()
                .To<InitIAPCommand>()
                .To<InitAdsCommand>()
                .To<InitCommand>()
                .Once();
             
            // The signal is injectable across contexts and, on the next line, also mapped to a
            // command, so whoever dispatches it starts InitLeaderboardCommand.
            injectionBinder.Bind<FirebaseLoginCompletedSignal>().ToSingleton().CrossContext();
             
            // InitLeaderboardCommand also runs on ApplicationInitedSignal, so the leaderboard can
            // be set up both at app init and again after a Firebase login.
            commandBinder.Bind<FirebaseLoginCompletedSignal>()
                .To<InitLeaderboardCommand>();
             
            // Shares the fetch-remote-config signal across contexts.
            injectionBinder.Bind<FetchFirebaseRemoteConfigSignal>().ToSingleton().CrossContext();
            // Lets the remote config fetch from the boot sequence be triggered again later by
            // dispatching this signal.
            commandBinder.Bind<FetchFirebaseRemoteConfigSignal>().To<FetchFirebaseRemoteConfigCommand>();        
             
            // Shares the application-inited signal across contexts.
            injectionBinder.Bind<ApplicationInitedSignal>().ToSingleton().CrossContext();
            
            // InParallel starts all seven commands together without waiting for each other, so no
            // command in this list may depend on another one having finished.
            commandBinder.Bind<ApplicationInitedSignal>()
                .InParallel()
                .To<InitOneSignalCommand>()
                .To<InitFirebaseCommand>()
                .To<InitFirebaseAuthCommand>()
                .To<InitFacebookCommand>()
                .To<OneSignalOrganizeTagsCommand>()
                .To<InitGameServiceCommand>()
                .To<InitLeaderboardCommand>();
             
            // A Facebook login request runs FacebookLoginCommand.
            commandBinder.Bind<FacebookLoginSignal>()
                .To<FacebookLoginCommand>();
             
            // All four follow-up actions of a Facebook login result start together; none waits for
            // the Firebase link or the reward.
            commandBinder.Bind<FacebookLoginResultSignal>()
                .InParallel()
                .To<LinkFirebaseAndFacebookCommand>()
                .To<GiveFacebookLoginRewardCommand>()
                .To<GetFacebookUserDetails>()
                .To<LoadFacebookLeaderboardCommand>();
             
            // Game lifecycle: creating a game runs CreateGameCommand, and the resulting
            // GameCreatedSignal then runs StartGameCommand.
            commandBinder.Bind<CreateGameSignal>().To<CreateGameCommand>();
            // In sequence, so EndGameCommand finishes its work before DestroyGameCommand tears the
            // game down.
            commandBinder.Bind<DestroyGameSignal>().InSequence().To<EndGameCommand>().To<DestroyGameCommand>();
            // A restart request runs RestartGameCommand.
            commandBinder.Bind<RestartGameSignal>().To<RestartGameCommand>();
            // The game is started once its creation has been signalled.
            commandBinder.Bind<GameCreatedSignal>().To<StartGameCommand>();
             
            // Analytics stats and the game-over screen are started in parallel, so showing the
            // screen does not wait on the stats command.
            commandBinder.Bind<ShowGameOverSignal>().InParallel().To<SendGameStatsToAnalytics>().To<ShowGameOverCommand>();
             
            // On a new high score, reports to Facebook, refreshes OneSignal tags, then reports to
            // the game service, strictly in that order.
            commandBinder.Bind<HighScoreChangedSignal>()
                .InSequence()
                .To<ReportHighScoreToFacebookCommand>()
                .To<OneSignalOrganizeTagsCommand>()
                .To<ReportHighScoreToGameServiceCommand>();
             
            // A sequence holding a single command; it behaves like a plain binding to
            // ReportTotalScoreToGameServiceCommand.
            commandBinder.Bind<TotalScoreChangedSignal>()
                .InSequence()
                .To<ReportTotalScoreToGameServiceCommand>();
             
            // A completed purchase is applied and sent to Firebase at the same time.
            commandBinder.Bind<PurchaseCompletedSignal>()
                .InParallel()
                .To<PurchaseCompletedCommand>()
                .To<SendPurchaseToFirebaseCommand>();
             
                // Each ad lifecycle signal runs its own command.
                commandBinder.Bind<AdShowingSignal>()
                    .To<AdShowingCommand>();
                
                // A completed ad runs AdCompletedCommand.
                commandBinder.Bind<AdCompletedSignal>()
                    .To<AdCompletedCommand>();
                
                // A ready ad runs AdReadyCommand.
                commandBinder.Bind<AdReadySignal>()
                    .To<AdReadyCommand>();
             
             
                // Dispatching GiveDiamondsSignal runs GiveDiamondsCommand.
                commandBinder.Bind<GiveDiamondsSignal>()
                    .To<GiveDiamondsCommand>();
             
                // OneSignalOrganizeTagsCommand is bound to this signal, to DiamondsChangedSignal,
                // to HighScoreChangedSignal and to ApplicationInitedSignal, so the tags are
                // refreshed whenever any of these values changes.
                commandBinder.Bind<AdvertisingIdChangedSignal>()
                    .To<OneSignalOrganizeTagsCommand>();
             
                // A diamonds change also refreshes the OneSignal tags.
                commandBinder.Bind<DiamondsChangedSignal>()
                    .To<OneSignalOrganizeTagsCommand>();

            // Binds the command type itself as a cross-context singleton, so the same command
            // instance can be injected elsewhere, apart from the command binding below.
            injectionBinder.Bind<UserToUserChallengeNotificationCommand>().ToSingleton().CrossContext();
            // Dispatching the challenge notification signal runs
            // UserToUserChallengeNotificationCommand.
            commandBinder.Bind<UserToUserChallengeNotificationSignal>()
                .To<UserToUserChallengeNotificationCommand>();
            
            // A breadcrumbs update runs BreadcrumbsUpdatedCommand.
            commandBinder.Bind<BreadcrumbsUpdatedSignal>()
                .To<BreadcrumbsUpdatedCommand>();
            
            // A reload-ad request runs AdReloadCommand.
            commandBinder.Bind<ReloadAdSignal>()
                .To<AdReloadCommand>();

            // Mediation pairs: when a view of the bound type registers with the context, a
            // mediator of the mapped type is created and attached to it, one per view instance.
            mediationBinder.Bind<MainView>().To<MainViewMediator>();
            mediationBinder.Bind<IngameView>().To<IngameViewMediator>();

            mediationBinder.Bind<PauseView>().To<PauseViewMediator>();
            mediationBinder.Bind<GameOverView>().To<GameOverViewMediator>();

            mediationBinder.Bind<DailyBonusView>().To<DailyBonusViewMediator>();

            mediationBinder.Bind<BoosterView>().To<BoosterViewMediator>();

            mediationBinder.Bind<IAPView>().To<IAPViewMediator>();

            mediationBinder.Bind<AlertView>().To<AlertViewMediator>();
            mediationBinder.Bind<LoadingView>().To<LoadingViewMediator>();
            mediationBinder.Bind<RewardView>().To<RewardViewMediator>();

            mediationBinder.Bind<LeaderboardView>().To<LeaderboardViewMediator>();
            // Item views inside the leaderboard get their own mediators, so each item in a list is
            // mediated separately.
            mediationBinder.Bind<Views.LeaderboardViews.LeaderboardItemView>()
                .To<Views.LeaderboardViews.LeaderboardItemViewMediator>();

            mediationBinder.Bind<BadgeView>().To<BadgeViewMediator>();

            mediationBinder.Bind<InfoView>().To<InfoViewMediator>();
            // Item views inside the info screen get their own mediators as well.
            mediationBinder.Bind<Views.InfoViews.InfoItemView>().To<Views.InfoViews.InfoItemViewMediator>();
            
            mediationBinder.Bind<HowToView>().To<HowToViewMediator>();

            mediationBinder.Bind<GoShopView>().To<GoShopViewMediator>();

            mediationBinder.Bind<CheckpointIngameView>().To<CheckpointIngameViewMediator>();
            mediationBinder.Bind<CheckpointView>().To<CheckpointViewMediator>();
            
            mediationBinder.Bind<ChallengeView>().To<ChallengeViewMediator>();
            mediationBinder.Bind<ChallengeLoseView>().To<ChallengeLoseViewMediator>();
            mediationBinder.Bind<IngameLeaderboardView>().To<IngameLeaderboardViewMediator>();
            
            mediationBinder.Bind<NotificationPromptView>().To<NotificationPromptViewMediator>();
            mediationBinder.Bind<IngameShopView>().To<IngameShopViewMediator>();

            // The fully qualified names pick the types in the in-game shop views namespace.
            mediationBinder.Bind<Views.IngameShopViews.IngameTrashShopView>()
                .To<Views.IngameShopViews.IngameTrashShopViewMediator>();
            mediationBinder.Bind<Views.IngameShopViews.IngameMoveShopView>()
                .To<Views.IngameShopViews.IngameMoveShopViewMediator>();
        }

        /// <summary>
        /// Called when the context is removed; the base cleanup runs first, then this context's own
        /// bindings are unbound.
        /// </summary>
        public override void OnRemove()
        {
            // Lets the base class clean up before the game bindings are removed.
            base.OnRemove();

            //Core
            ActionQueueConfig.Unbind(this);
            // Each core Config.Unbind removes what the matching Bind call added in mapBindings.
            InternetStatusConfig.Unbind(this);
            LocalizationConfig.Unbind(this);
            // Unbinds without a type argument, although Bind took the concrete service type.
            PersistenceServiceConfig.Unbind(this);
            RoutineRunnerServiceConfig.Unbind(this);
            ViewManagerConfig.Unbind(this);
            AudioServiceConfig.Unbind(this);
            // Removes the analytics bindings, including the four adapters handed over in
            // mapBindings.
            AnalyticsConfig.Unbind(this);
            ShareServiceConfig.Unbind(this);
            AdServiceConfig.Unbind(this);
            PlatformGameServiceConfig.Unbind(this);
            IAPServiceConfig.Unbind(this);
            GeoIpConfig.Unbind(this);
            OneSignalServiceConfig.Unbind(this);

            //Game
            injectionBinder.Unbind<GiveDiamondsSignal>();

            // Removes this context's injection bindings for the shared signals, models and
            // services, grouped as in mapBindings.
            injectionBinder.Unbind<NoAdsStatusChangedSignal>();
            // Removes the diamonds-changed signal binding.
            injectionBinder.Unbind<DiamondsChangedSignal>();

            // Removes the max-level-changed signal binding.
            injectionBinder.Unbind<MaxLevelChangedSignal>();
            // Removes the high-score-changed signal binding.
            injectionBinder.Unbind<HighScoreChangedSignal>();
            // Removes the total-score-changed signal binding.
            injectionBinder.Unbind<TotalScoreChangedSignal>();

            // Removes the advertising-id ready signal binding.
            injectionBinder.Unbind<AdvertisingIdReadySignal>();
            // Removes the advertising-id changed signal binding.
            injectionBinder.Unbind<AdvertisingIdChangedSignal>();

            // Removes the trashes-changed signal binding.
            injectionBinder.Unbind<TrashesChangedSignal>();
            // Removes the moves-changed signal binding.
            injectionBinder.Unbind<MovesChangedSignal>();

            // Removes the shared application model binding.
            injectionBinder.Unbind<IApplicationModel>();

            //DailyBonus
            injectionBinder.Unbind<DailyBonusReadySignal>();
            // Removes the daily-bonus collected signal binding.
            injectionBinder.Unbind<DailyBonusCollectedSignal>();
            // Removes the daily bonus service binding.
            injectionBinder.Unbind<IDailyBonusService>();

            //RewardedVideo
            injectionBinder.Unbind<RewardedVideoReadySignal>();
            // Removes the rewarded-video collected signal binding.
            injectionBinder.Unbind<RewardedVideoCollectedSignal>();
            // Removes the rewarded-video timer service binding.
            injectionBinder.Unbind<IRewardedVideoTimerService>();

            //Firebase
            injectionBinder.Unbind<FirebaseUserDataUpdatedSignal>();
            // Removes the Firebase service binding.
            injectionBinder.Unbind<IFirebaseService>();

            //Badge
            injectionBinder.Unbind<IBadgeModel>();
            
            //Checkpoint
            injectionBinder.Unbind<ICheckpointModel>();

            //Leaderboard
            injectionBinder.Unbind<LeaderboardReadySignal>();
            // Removes the leaderboard order-changed signal binding.
            injectionBinder.Unbind<LeaderboardOrderChangedSignal>();
            // Removes the in-game leaderboard ready signal binding.
            injectionBinder.Unbind<IngameLeaderboardReadySignal>();
            
            // Removes the leaderboard service binding.
            injectionBinder.Unbind<ILeaderboardService>();

            //UserDetails
            injectionBinder.Unbind<IUserDetailsModel>();

            //AdTimer
            injectionBinder.Unbind<AdTimerTickSignal>();
            // Removes the ad timer done signal binding.
            injectionBinder.Unbind<AdTimerDoneSignal>();
            // Removes the ad timer service binding.
            injectionBinder.Unbind<IAdTimerService>();


            //GameSignals
            injectionBinder.Unbind<GameCreatedSignal>();
            // Removes the game-create-failed signal binding.
            injectionBinder.Unbind<GameCreateFailedSignal>();
            // Removes the game-destroyed signal binding.
            injectionBinder.Unbind<GameDestroyedSignal>();
            // Removes the game-restarted signal binding.
            injectionBinder.Unbind<GameRestartedSignal>();
            // Removes the game-context-ready signal binding.
            injectionBinder.Unbind<GameContextReadySignal>();
            // Removes the hide-tutorial-hand signal binding.
            injectionBinder.Unbind<HideTutorialHandSignal>();
            // Removes the pause signal binding.
            injectionBinder.Unbind<PauseGameSignal>();
            // Removes the restart signal binding.
            injectionBinder.Unbind<RestartGameSignal>();

            //Facebook
            injectionBinder.Unbind<FacebookLoginSignal>();
            // Removes the Facebook login result signal binding.
            injectionBinder.Unbind<FacebookLoginResultSignal>();
            // Removes the Facebook reward signal binding.
            injectionBinder.Unbind<FacebookRewardGivedSignal>();
            
            // Removes the Firebase login completed signal binding.
            injectionBinder.Unbind<FirebaseLoginCompletedSignal>();
            
            // Removes the fetch-remote-config signal binding.
            injectionBinder.Unbind<FetchFirebaseRemoteConfigSignal>();

            // Removes the application-inited signal binding.
            injectionBinder.Unbind<ApplicationInitedSignal>();

            // Removes the command bindings for creating, destroying and game-over, so those
            // signals no longer start their commands.
            commandBinder.Unbind<CreateGameSignal>();
            // Destroying a game no longer runs its end-and-destroy sequence.
            commandBinder.Unbind<DestroyGameSignal>();
            // Game over no longer runs its analytics and screen commands.
            commandBinder.Unbind<ShowGameOverSignal>();
            // Removes the shared instance of the challenge notification command that was bound for
            // injection.
            injectionBinder.Unbind<UserToUserChallengeNotificationCommand>();
            
            // Removes the view-to-mediator pairs, so views registered after this point get no
            // mediator from this context.
            mediationBinder.Unbind<MainView>();
            // Removes the in-game view mediator pair.
            mediationBinder.Unbind<IngameView>();
            // Removes the pause view mediator pair.
            mediationBinder.Unbind<PauseView>();
            // Removes the game-over view mediator pair.
            mediationBinder.Unbind<GameOverView>();
            // Removes the daily bonus view mediator pair.
            mediationBinder.Unbind<DailyBonusView>();

            // Removes the booster view mediator pair.
            mediationBinder.Unbind<BoosterView>();

            // Removes the IAP view mediator pair.
            mediationBinder.Unbind<IAPView>();

            // Removes the alert view mediator pair.
            mediationBinder.Unbind<AlertView>();
            // Removes the loading view mediator pair.
            mediationBinder.Unbind<LoadingView>();
            // Removes the reward view mediator pair.
            mediationBinder.Unbind<RewardView>();

            // Removes the leaderboard view mediator pair.
            mediationBinder.Unbind<LeaderboardView>();
            // Removes the leaderboard item view mediator pair.
            mediationBinder.Unbind<Views.LeaderboardViews.LeaderboardItemView>();
            // Removes the badge view mediator pair.
            mediationBinder.Unbind<BadgeView>();

            // Removes the info view mediator pair.
            mediationBinder.Unbind<InfoView>();
            // Removes the info item view mediator pair.
            mediationBinder.Unbind<Views.InfoViews.InfoItemView>();
            
            // Removes the how-to view mediator pair.
            mediationBinder.Unbind<HowToView>();
            // Removes the go-shop view mediator pair.
            mediationBinder.Unbind<GoShopView>();
            
            // Removes the in-game checkpoint view mediator pair.
            mediationBinder.Unbind<CheckpointIngameView>();
            // Removes the checkpoint view mediator pair.
            mediationBinder.Unbind<CheckpointView>();
            
            // Removes the challenge view mediator pair.
            mediationBinder.Unbind<ChallengeView>();
            // Removes the challenge-lose view mediator pair.
            mediationBinder.Unbind<ChallengeLoseView>();
            // Removes the in-game leaderboard view mediator pair.
            mediationBinder.Unbind<IngameLeaderboardView>();
            
            // Removes the notification prompt view mediator pair.
            mediationBinder.Unbind<NotificationPromptView>();
            // Removes the in-game shop view mediator pair.
            mediationBinder.Unbind<IngameShopView>();
            // Removes the trash shop view mediator pair.
            mediationBinder.Unbind<Views.IngameShopViews.IngameTrashShopView>();
            // Removes the move shop view mediator pair.
            mediationBinder.Unbind<Views.IngameShopViews.IngameMoveShopView>();
        }
    }
}
