/*
 * Runs the in-game HUD. OnRegister fills the screen from the models, subscribes handlers to
 * gameplay, ad, tutorial, leaderboard and notification signals, and wires the buttons; OnRemove
 * unsubscribes them and kills the tweens this class owns. Two action queues keep work in sequence:
 * the diamond queue plays one counter animation at a time, and the window queue shows one popup at
 * a time, each queued action calling Done once its view closes or its animation ends. Remote
 * config sets the unlock levels and popup triggers, and persisted "HowTo." flags make each help
 * popup appear only once.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Core.ActionQueueService.Services.Interfaces;
using Assets.Core.AdService;
using Assets.Core.AdService.Enums;
using Assets.Core.AdService.Interfaces;
using Assets.Core.AnalyticsService.Services.Interfaces;
using Assets.Core.AudioService.Signals;
using Assets.Core.LocalizationService.Services.Interfaces;
using Assets.Core.LocalizationService.Signals;
using Assets.Core.OneSignalService;
using Assets.Core.OneSignalService.Services.Interfaces;
using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.Game.Scripts;
using Assets.Game.Scripts.Signals;
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Models.Signals;
using Assets.Game.Scripts.SuperRummyService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.Signals;
using Assets.Game.Scripts.SuperRummyService.Services.VOs;
using Assets.Game.Scripts.SuperRummyService.VOs;
using Assets.Game.Scripts.Views;
using Assets.Main.Scripts.Enums;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Models.VOs;
using Assets.Main.Scripts.Services;
using Assets.Main.Scripts.Services.Interfaces;
using Assets.Main.Scripts.Services.Signals;
using Assets.Main.Scripts.Services.VOs;
using Assets.Main.Scripts.Signals;
using Assets.Main.Scripts.VOs;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using DG.Tweening;
using Firebase.Auth;
using Firebase.Database;
using Firebase.RemoteConfig;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Assets.Main.Scripts.Views
{
	class IngameViewMediator : Mediator
	{
		/// <summary>
		/// Countdown tween shown while the rewarded video is not ready. It and _rewardedSequence
		/// are killed at the start of UpdateRewardedVideoButton and in OnRemove, so at most one of
		/// them runs at a time.
		/// </summary>
		Tweener _rewardedTimer;
		/// <summary>
		/// Endless pulse loop on the rewarded button, used while the video is ready.
		/// </summary>
		Sequence _rewardedSequence;
		/// <summary>
		/// Count-up tween on the score label. OnScoreChanged kills it before starting a new one.
		/// </summary>
		Tweener _scoreTween;
		/// <summary>
		/// Ad type requested by the rewarded button. OnAdCompleted collects the reward only when
		/// the completed ad matches this value, and then resets it to None.
		/// </summary>
		AdType _adType;
		/// <summary>
		/// Ten-second fallback started just before a rewarded or interstitial ad is shown. If no
		/// AdShowing or AdCompleted arrives for a non-banner ad before it fires, AdFailed runs.
		/// </summary>
		Tween _adTimer;
		/// <summary>
		/// Cached Facebook leaderboard used for the overtake check in OnScoreChanged. It is set to
		/// null while a refetch is pending, which pauses that check.
		/// </summary>
		LeaderboardEntryVO[] _facebookList;
		LeaderboardEntryVO[] _lastGlobalList;
		/// <summary>
		/// True from the moment the checkpoint offer is queued until its view is destroyed.
		/// OnLevelUp skips the badge popup while it is set.
		/// </summary>
		bool _checkPointShown;
		/// <summary>
		/// Guards the bottom-lock slide. A second UpdateBottomLock that runs during the slide only
		/// releases its queue slot.
		/// </summary>
		bool _bottomLockAnimating;

		[Inject]
		public IngameView View { get; set; }

		[Inject]
		public IViewManagerService ViewManagerService { get; set; }

		[Inject]
		public IBreadcrumbsService BreadcrumbsService { get; set; }

		[Inject]
		public ILocalizationService LocalizationService { get; set; }

		[Inject]
		public IApplicationModel ApplicationModel { get; set; }

		[Inject]
		public IIngameModel IngameModel { get; set; }

		/// <summary>
		/// Queue for diamond counter animations. Each action here calls Done when its tween
		/// completes.
		/// </summary>
		[Inject]
		public IActionQueueService DiamondQueueService { get; set; }

		/// <summary>
		/// Queue for popups. Every action queued here must end with Done, or every later popup
		/// stalls.
		/// </summary>
		[Inject]
		public IActionQueueService WindowQueueService { get; set; }

		[Inject]
		public ILeaderboardService LeaderboardService { get; set; }

		[Inject]
		public IFirebaseService FirebaseService { get; set; }

		[Inject]
		public ISaveGameService SaveGameService { get; set; }

		[Inject]
		public IAnalyticsService AnalyticsService { get; set; }

		[Inject]
		public IBadgeModel BadgeModel { get; set; }

		[Inject]
		public ICheckpointModel CheckpointModel { get; set; }

		[Inject]
		public ITutorialService TutorialService { get; set; }

		[Inject]
		public IPersistenceService PersistenceService { get; set; }

		[Inject]
		public IRewardedVideoTimerService RewardedVideoTimerService { get; set; }

		[Inject]
		public IAdService AdService { get; set; }

		[Inject]
		public IOneSignalService OneSignalService { get; set; }

		[Inject]
		public LanguageChangedSignal LanguageChanged { get; set; }

		[Inject]
		public UpdateTileContainerPositionsSignal UpdateTileContainerPositions { get; set; }

		[Inject]
		public DiamondsChangedSignal DiamondsChanged { get; set; }

		[Inject]
		public ScoreChangedSignal ScoreChanged { get; set; }

		[Inject]
		public LevelUpSignal LevelUp { get; set; }

		[Inject]
		public GameOverSignal GameOver { get; set; }

		[Inject]
		public PauseGameSignal PauseGame { get; set; }

		[Inject]
		public ShowGameOverSignal ShowGameOver { get; set; }

		[Inject]
		public PlayAudioSignal PlayAudio { get; set; }

		[Inject]
		public HasTrashRightSignal HasTrashRight { get; set; }

		[Inject]
		public TrashRightCountSignal TrashRightCount { get; set; }

		[Inject]
		public HasMoveRightSignal HasMoveRight { get; set; }

		[Inject]
		public MoveRightCountSignal MoveRightCount { get; set; }

		[Inject]
		public NextTilesGeneratedSignal NextTilesGenerated { get; set; }

		[Inject]
		public GiveDiamondsSignal GiveDiamonds { get; set; }

		[Inject]
		public TutorialStepChangedSignal TutorialStepChanged { get; set; }

		[Inject]
		public HideTutorialHandSignal HideTutorialHand { get; set; }

		[Inject]
		public IngameTurnChangedSignal IngameTurnChanged { get; set; }

		[Inject]
		public TutorialStartedSignal TutorialStarted { get; set; }

		[Inject]
		public TutorialCompletedSignal TutorialCompleted { get; set; }

		[Inject]
		public TutorialHighlightSignal TutorialHighlight { get; set; }

		[Inject]
		public ScoreAppliedSignal ScoreApplied { get; set; }

		[Inject]
		public AdReadySignal AdReady { get; set; }

		[Inject]
		public FirebaseUserDataUpdatedSignal FirebaseUserDataUpdated { get; set; }

		[Inject]
		public UserToUserChallengeNotificationSignal UserToUserChallengeNotification { get; set; }

		[Inject]
		public BannerAdShowingSignal BannerAdShowing { get; set; }

		[Inject]
		public BannerAdClosedSignal BannerAdClosed { get; set; }

		[Inject]
		public RewardedVideoCollectedSignal RewardedVideoCollected { get; set; }

		[Inject]
		public RewardedVideoReadySignal RewardedVideoReady { get; set; }

		[Inject]
		public AdCompletedSignal AdCompleted { get; set; }

		[Inject]
		public AdShowingSignal AdShowing { get; set; }

		[Inject]
		public OneSignalNotificationSignal OneSignalNotification { get; set; }

		[Inject]
		public FetchFirebaseRemoteConfigSignal FetchFirebaseRemoteConfig { get; set; }

		[Inject]
		public IngameLeaderboardReadySignal IngameLeaderboardReady { get; set; }

		[Inject]
		public LeaderboardReadySignal LeaderboardReady { get; set; }

		[Inject]
		public FoundLastNumbersMatchSignal FoundLastNumbersMatch { get; set; }

		[Inject]
		public IAdTimerService AdTimerService { get; set; }

		[Inject]
		public AdTimerTickSignal AdTimerTick { get; set; }

		[Inject]
		public CheckPointLoadedSignal CheckPointLoaded { get; set; }

		[Inject]
		public TrashesChangedSignal TrashesChanged { get; set; }

		[Inject]
		public MovesChangedSignal MovesChanged { get; set; }

		[Inject]
		public TileDragStartedSignal TileDragStarted { get; set; }

		[Inject]
		public TileDragEndedSignal TileDragEnded { get; set; }

		[Inject]
		public BoosterDragStartedSignal BoosterDragStarted { get; set; }

		[Inject]
		public BoosterDragEndedSignal BoosterDragEnded { get; set; }

		/// <summary>
		/// The Mediator calls this when the view is registered. OnRemove undoes its subscriptions,
		/// tweens, queues and ad state.
		/// </summary>
		public override void OnRegister()
		{
			BreadcrumbsService.Add(View, true);

			// Only a fresh game raises GameCount; resuming a loaded game does not.
			// OnIngameTurnChanged reads GameCount to choose when the info and LastNumbers popups
			// appear.
			if (!IngameModel.LoadedGame)
			{
				ApplicationModel.GameCount++;
			}

			// Both queues are initialised before any handler below can queue work. OnRemove
			// destroys them.
			DiamondQueueService.Init();
			WindowQueueService.Init();

			View.DiamondsText.text = ApplicationModel.Diamonds.ToString();
			// The score label must hold a number, because OnScoreChanged parses the current text
			// as the start of its count-up.
			View.ScoreText.text = "0";
			View.SetTrashAvailable(true);
			View.SetMoveAvailable(true);
			View.EarnedDiamondsText.gameObject.SetActive(false);
			View.AdTimerText.gameObject.SetActive(false);

			FirebaseUserDataUpdated.AddListener(OnFirebaseUserDataUpdated);
			LanguageChanged.AddListener(OnLanguageChanged);
			TutorialStarted.AddListener(OnTutorialStarted);
			TutorialCompleted.AddListener(OnTutorialCompleted);
			AdShowing.AddListener(OnAdShowing);
			AdCompleted.AddListener(OnAdCompleted);
			DiamondsChanged.AddListener(OnDiamondsChanged);
			ScoreChanged.AddListener(OnScoreChanged);
			LevelUp.AddListener(OnLevelUp);
			// GameOver and FoundLastNumbersMatch use AddOnce, so each of these handlers runs at
			// most once after registration.
			GameOver.AddOnce(OnGameOver);
			HasMoveRight.AddListener(OnHasMoveRight);
			HasTrashRight.AddListener(OnHasTrashRight);
			TrashRightCount.AddListener(OnTrashRightCount);
			MoveRightCount.AddListener(OnMoveRightCount);
			RewardedVideoCollected.AddListener(OnRewardedVideoCollected);
			RewardedVideoReady.AddListener(OnRewardedVideoReady);
			NextTilesGenerated.AddListener(OnNextTilesGenerated);
			TutorialStepChanged.AddListener(OnTutorialStepChanged);
			IngameTurnChanged.AddListener(OnIngameTurnChanged);
			ScoreApplied.AddListener(OnScoreApplied);
			AdReady.AddListener(OnAdReady);
			OneSignalNotification.AddListener(OnOneSignalNotification);
			IngameLeaderboardReady.AddListener(OnIngameLeaderboardReady);
			FoundLastNumbersMatch.AddOnce(OnFoundLastNumbersMatch);
			TutorialHighlight.AddListener(OnTutorialHighlight);
			LeaderboardReady.AddListener(OnLeaderboardReady);
			CheckPointLoaded.AddListener(OnCheckPointLoaded);
			TrashesChanged.AddListener(OnTrashesChanged);
			MovesChanged.AddListener(OnMovesChanged);
			TileDragStarted.AddListener(OnTileDragStarted);
			TileDragEnded.AddListener(OnTileDragEnded);
			BoosterDragStarted.AddListener(OnBoosterDragStarted);
			BoosterDragEnded.AddListener(OnBoosterDragEnded);

			// The handlers are called directly with the current model values so the HUD matches
			// state that existed before the subscriptions. For example, a loaded game with score
			// 1200 counts the label up from 0 to 1200.
			OnLanguageChanged(LocalizationService.GetCurrentLanguage());
			OnDiamondsChanged(ApplicationModel.Diamonds);
			OnScoreChanged(IngameModel.Score);
			OnHasTrashRight(IngameModel.TrashRightCount > 0);
			OnTrashRightCount(IngameModel.TrashRightCount);
			OnMoveRightCount(IngameModel.MoveRightCount);
			OnHasMoveRight(IngameModel.MoveRightCount > 0);
			UpdateRewardedVideoButton();
			OnTutorialHighlight(TutorialService.GetCurrentHighlights());

			// The coroutine waits for layout before it reads the container positions; see
			// SendTileContainerPositions.
			StartCoroutine(SendTileContainerPositions());

			// The banner loads only outside a forced tutorial step and when NoAds is off. The same
			// condition guards every banner load in this class.
			if (!TutorialService.IsStepForced() && !ApplicationModel.NoAds) AdService.Load(AdType.Banner, AdPosition.Top, true);

			View.InfoButton.onClick.AddListener(() =>
			{
				// The info button, like the other HUD buttons, ignores clicks during a forced
				// tutorial step.
				if (TutorialService.IsStepForced()) return;
				PlayAudio.Dispatch(Sounds.Instance.UiClick, 1f);
				ShowInfo();
			});
			View.PauseButton.onClick.AddListener(OnPauseButtonClicked);
			View.MoveButton.onClick.AddListener(OnMoveButtonClicked);
			View.TrashButton.onClick.AddListener(OnTrashButtonClicked);
			View.InAppPurchaseButton.onClick.AddListener(OnInAppPurchaseButtonClicked);
			View.RewardedVideoButton.onClick.AddListener(OnRewardedVideoButtonClicked);
			View.IngameLeaderboardButton.onClick.AddListener(OnIngameLeaderboardButton);

			ShowHideIngameLeaderboardButton();

			AnimateLogo();

			// The checkpoint offer appears only in a new game that has a previous checkpoint,
			// outside a forced tutorial step, and only if an interstitial or rewarded ad is ready
			// now.
			if (!TutorialService.IsStepForced() && !IngameModel.LoadedGame && CheckpointModel.Last > 0)
			{
				if (AdService.IsReady(AdType.Interstitial) || AdService.IsReady(AdType.Rewarded))
				{
					_checkPointShown = true;
					WindowQueueService.Queue(() =>
					{
						var view = ViewManagerService.Create<CheckpointView>();
						// Rewarded is preferred, then Interstitial. The final Rewarded covers the
						// case where neither is ready any more by the time the queued action runs.
						view.AdType = AdService.IsReady(AdType.Rewarded) ? AdType.Rewarded : AdService.IsReady(AdType.Interstitial) ? AdType.Interstitial : AdType.Rewarded;
						view.OnDestroyed.AddOnce(() =>
						{
							// Releases the window queue and lets later level-ups show badges
							// again.
							WindowQueueService.Done();
							_checkPointShown = false;
						});
					});
				}
			}

			// Prefetches the Facebook leaderboard. The view check drops results that arrive after
			// the HUD is gone, and an empty result leaves the cache null.
			LeaderboardService.GetFacebook().Then(list =>
			{
				if (View == null || View.gameObject == null) return;
				if (list != null && list.Length > 0) _facebookList = list;
			});

			FetchFirebaseRemoteConfig.Dispatch();

			AdTimerTick.AddListener(OnAdTimerTick);
			// Resumes the ad countdown for the current level. OnRemove pauses it.
			AdTimerService.Continue(IngameModel.Level);

			// The bottom-lock update is queued rather than called, so it runs after the checkpoint
			// offer queued above. UpdateBottomLock releases its own slot.
			WindowQueueService.Queue(UpdateBottomLock);
			ViewManagerService.Destroy<LoadingView>();
		}

		/// <summary>
		/// While a tile or booster is dragged, the ad timer service is told that ads are not
		/// showable. The matching drag-ended handlers turn this back on.
		/// </summary>
		void OnTileDragStarted(TileView tile)
		{
			AdTimerService.SetAdShowable(false);
		}

		void OnTileDragEnded(TileView tile)
		{
			AdTimerService.SetAdShowable(true);
		}

		void OnBoosterDragStarted(TileView tile)
		{
			AdTimerService.SetAdShowable(false);
		}

		void OnBoosterDragEnded(TileView tile)
		{
			AdTimerService.SetAdShowable(true);
		}

		void OnCheckPointLoaded(int level)
		{
			// A loaded checkpoint changes the level, so the plus buttons and the bottom lock are
			// checked again through the window queue.
			WindowQueueService.Queue(UpdateBottomLock);
		}
		
		/// <summary>
		/// Splits the seconds into mm:ss; for example, 125 gives minutes 2 and seconds 5, shown as
		/// "02:05". Integer division truncates toward zero, so -5 gives minutes 0 and seconds -5,
		/// clamped to 0. The label is hidden once secondsLeft is 0 or less.
		/// </summary>
		void OnAdTimerTick(int secondsLeft)
		{
			if (View == null || View.gameObject == null) return;
			
			var minutes = secondsLeft / 60;
			var seconds = secondsLeft - minutes * 60;
			minutes = Mathf.Max(0, minutes);
			seconds = Mathf.Max(0, seconds);
			View.AdTimerText.text = LocalizationService._("Ad {0}:{1}", minutes.ToString().PadLeft(2, '0'), seconds.ToString().PadLeft(2, '0'));
			View.AdTimerText.gameObject.SetActive(secondsLeft > 0);
		}

		void OnLeaderboardReady(LeaderboardType type, LeaderboardEntryVO[] list)
		{
			ShowHideIngameLeaderboardButton();
		}

		/// <summary>
		/// Slides the leaderboard button on screen to x -9 when the in-game list has entries, and
		/// parks it at -90 otherwise. DOKill stops an earlier slide so two tweens do not fight over
		/// the position.
		/// </summary>
		void ShowHideIngameLeaderboardButton()
		{
			var ingameList = LeaderboardService.GetIngameLeaderboardList();
			var ingameRect = View.IngameLeaderboardButton.GetComponent<RectTransform>();
			ingameRect.DOKill();
			ingameRect.DOAnchorPosX(ingameList.Length > 0 ? -9f : -90f, .2f);
		}

		/// <summary>
		/// Reads /ingamescore and /ingamelucky from the user's database snapshot, adopts each value
		/// only if it is higher than the local one, and saves. Each node is removed after reading
		/// so the value is applied once. Nothing changes during a forced tutorial step.
		/// </summary>
		void OnFirebaseUserDataUpdated(DataSnapshot snapshot)
		{
			if (TutorialService.IsStepForced()) return;

			var scoreSnapshot = snapshot.Child("/ingamescore");

			if (scoreSnapshot != null && scoreSnapshot.GetValue(true) != null)
			{
				// Prefixing "0" lets an empty value parse as 0, while "350" becomes "0350", which
				// is 350.
				var score = int.Parse("0" + scoreSnapshot.GetValue(true));

				if (score > IngameModel.Score)
				{
					IngameModel.Score = score;
					SaveGameService.Save();
				}

				// The removal task is not awaited, and its result is ignored.
				FirebaseService.UserDatabase.Child("/ingamescore").RemoveValueAsync().ContinueWith(task =>
				{
				});
			}

			var luckySnapshot = snapshot.Child("/ingamelucky");

			if (luckySnapshot != null && luckySnapshot.GetValue(true) != null)
			{
				var level = int.Parse("0" + luckySnapshot.GetValue(true));

				if (level > IngameModel.LuckyNumberLevel)
				{
					IngameModel.LuckyNumberLevel = level;
					SaveGameService.Save();
				}

				FirebaseService.UserDatabase.Child("/ingamelucky").RemoveValueAsync().ContinueWith(task =>
				{
				});
			}
		}

		void OnScoreApplied(MatchApplyResultVO result, ScoreVO score)
		{
			// Only a result with more than three matches earns a word; for example, 4 matches
			// shows one and 3 does not.
			if (result.MatchResult.Matches.Count <= 3) return;

			var words = new[] {
				"perfect!", "wonderful!", "amazing!", "good!", "cool!", "genius!", "wow!", "nice!",
				"great!", "excellent!", "super!", "fantastic!", "awesome!"
			};

			var go = Object.Instantiate(View.CongratsText);
			// The int overload of Random.Range excludes its upper bound, so the index runs from 0
			// to words.Length - 1.
			go.GetComponent<TextMeshProUGUI>().text = words[Random.Range(0, words.Length)];
			go.transform.parent = View.transform;
			// The clone starts at local (90, 70) with scale 0. It grows to full size while moving
			// to the world origin with an OutBack overshoot.
			go.transform.localScale = Vector3.zero;
			go.transform.localPosition = new Vector3(90f, 70f, 0f);

			var sequence = DOTween.Sequence();

			sequence.Append(go.transform.DOScale(Vector3.one, .5f));
			sequence.Insert(0f, go.transform.DOMove(Vector3.zero, .5f).SetEase(Ease.OutBack));
			// The target Y is read while the sequence is built, so it is the clone's starting
			// world Y plus 0.05, not the Y it holds after the first move.
			sequence.Append(go.transform.DOMoveY(go.transform.position.y + 0.05f, .8f).SetEase(Ease.OutSine));
			sequence.OnComplete(() =>
			{
				Object.Destroy(go);
			});
		}

		void OnTutorialStarted(int step, int subStep)
		{
			AnalyticsService.Router.LogTutorialBegin(null);
		}

		void OnTutorialCompleted(int step, int subStep)
		{
			AnalyticsService.Router.LogTutorialCompleted(null);
		}

		/// <summary>
		/// The Popups.Turns remote config value is a comma-separated list of "turn:type" pairs,
		/// such as "3:2,7:5". On turn 3, pair 3:2 matches; if its HowTo flag is unset, the flag is
		/// set, the popup is queued, and the method returns, which skips the info and LastNumbers
		/// checks for that turn.
		/// </summary>
		void OnIngameTurnChanged(int turn)
		{
			var firstTimeData = FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.Popups.Turns).StringValue;
			var firstTimeArray = firstTimeData.Split(',');

			for (var i = 0; i < firstTimeArray.Length; i++)
			{
				string[] parts = null;
				var popupTurn = 0;
				var popup = HowToType.None;

				// Each part is parsed on its own. A malformed pair ends up with popupTurn 0 or popup
				// None and is skipped instead of stopping the loop.
				try
				{
					parts = firstTimeArray[i].Split(':');
				}
				catch (System.Exception exception)
				{
					parts = null;
					Debug.Log(exception.Message);
				}

				try
				{
					// A missing or non-numeric part throws and is caught below. A missing type
					// part throws IndexOutOfRangeException.
					popupTurn = int.Parse("0" + parts[0]);
				}
				catch (System.Exception exception)
				{
					popupTurn = 0;
					Debug.Log(exception.Message);
				}

				try
				{
					popup = (HowToType)int.Parse("0" + parts[1]);
				}
				catch (System.Exception exception)
				{
					popup = HowToType.None;
					Debug.Log(exception.Message);
				}

				if (popupTurn <= 0 || popup == HowToType.None) continue;
				// The list is expected to be in ascending turn order, because the first pair for a
				// later turn ends the scan.
				if (popupTurn > turn) break;

				if (popupTurn == turn)
				{
					// The persisted flag stops a popup from appearing again. If the flag is
					// already set, the scan still stops at this turn.
					if (!PersistenceService.GetBool("HowTo." + popup))
					{
						PersistenceService.SetBool("HowTo." + popup, true);
						WindowQueueService.Queue(() =>
						{
							ShowHowTo(popup);
						});
						return;
					}

					break;
				}
			}

			// The info window is forced once, from the second game onward, at turn 5 or later. Its
			// destruction releases the queue slot.
			if (ApplicationModel.GameCount > 1 && turn >= 5 && !PersistenceService.GetBool("Info.Force"))
			{
				PersistenceService.SetBool("Info.Force", true);
				WindowQueueService.Queue(() =>
				{
					ShowInfo().OnDestroyed.AddOnce(WindowQueueService.Done);
				});
			}
			
			// The LastNumbers help appears at level 20 in the first game and at level 11 in later
			// games. OnFoundLastNumbersMatch shares the same flag, so whichever trigger comes
			// first shows it.
			if (!PersistenceService.GetBool("HowTo.LastNumbers"))
			{
				if (ApplicationModel.GameCount == 1 && IngameModel.Level >= 20)
				{
					PersistenceService.SetBool("HowTo.LastNumbers", true);
					WindowQueueService.Queue(() =>
					{
						ShowHowTo(HowToType.LastNumbers);
					});
				}
				else if (ApplicationModel.GameCount > 1 && IngameModel.Level >= 11)
				{
					PersistenceService.SetBool("HowTo.LastNumbers", true);
					WindowQueueService.Queue(() =>
					{
						ShowHowTo(HowToType.LastNumbers);
					});
				}
			}
		}
		
		void OnFoundLastNumbersMatch()
		{
			if (PersistenceService.GetBool("HowTo.LastNumbers")) return;
			
			PersistenceService.SetBool("HowTo.LastNumbers", true);
			WindowQueueService.Queue(() =>
			{
				ShowHowTo(HowToType.LastNumbers);
			});
		}

		/// <summary>
		/// Pauses the game and opens the help view; closing the view unpauses and calls Done. Every
		/// caller here runs it inside a window-queue action, and this Done releases that slot.
		/// </summary>
		HowToView ShowHowTo(HowToType type)
		{
			PauseGame.Dispatch(true);
			var view = ViewManagerService.Create<HowToView>();
			view.Type = type;
			view.OnDestroyed.AddOnce(() =>
			{
				PauseGame.Dispatch(false);
				WindowQueueService.Done();
			});
			return view;
		}

		void OnTutorialStepChanged(int step, int subStep)
		{
			// At step 1, substep 0, the tutorial hand is hidden and the Joker help is queued 1.2
			// seconds later. The hand comes back when that help closes.
			if (step == 1 && subStep == 0)
			{
				HideTutorialHand.Dispatch(true);
				DOVirtual.DelayedCall(1.2f, () =>
				{
					WindowQueueService.Queue(() =>
					{
						ShowHowTo(HowToType.Joker).OnDestroyed.AddOnce(() =>
						{
							HideTutorialHand.Dispatch(false);
						});
					});
				});
			}
			// A step change can change IsStepForced, so the banner is loaded again under the usual
			// condition.
			if (!TutorialService.IsStepForced() && !ApplicationModel.NoAds) AdService.Load(AdType.Banner, AdPosition.Top, true);
		}

		/// <summary>
		/// Reapplies the localized labels in the new language. The bottom lock label shows the
		/// booster unlock level from remote config.
		/// </summary>
		void OnLanguageChanged(SystemLanguage language)
		{
			View.LevelText.text = LocalizationService._("Lvl {0}", IngameModel.Level);
			View.MoveLabel.text = LocalizationService._("Move");

			var minLevel = 5;
			minLevel = FirebaseRemoteConfigHelper.IntValue(FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.Booster.UnlockLevel));

			View.BottomLockText.text = LocalizationService._("{0}. Level", minLevel);

			if (!TutorialService.IsStepForced() && !ApplicationModel.NoAds) AdService.Load(AdType.Banner, AdPosition.Top, true);
		}

		/// <summary>
		/// Rebuilds the rewarded button from RewardedVideoTimerService. Killing the old countdown
		/// and pulse first means only the branch chosen below stays active.
		/// </summary>
		void UpdateRewardedVideoButton()
		{
			if (_rewardedTimer != null)
			{
				_rewardedTimer.Kill();
				_rewardedTimer = null;
			}

			if (_rewardedSequence != null)
			{
				_rewardedSequence.Kill();
				_rewardedSequence = null;
			}

			View.RewardedVideoButtonRewardText.text = RewardedVideoTimerService.GetReward().ToString();
			View.RewardedDiamondsContainer.localScale = Vector3.one;

			var available = RewardedVideoTimerService.IsReady;
			View.RewardedVideoButton.interactable = available;
			View.RewardedTimerContainer.SetActive(!available);

			var timeLeft = (float)RewardedVideoTimerService.TimeLeft.TotalSeconds;

			if (!available)
			{
				View.RewardedParticles.gameObject.SetActive(false);
				View.RewardedParticles.Clear();

				// Whole minutes come from TotalMinutes and seconds from the Seconds part. For
				// example, 3 min 7.8 s gives 3 and 7, shown as "03:07".
				var minutes = Mathf.FloorToInt((float)RewardedVideoTimerService.TimeLeft.TotalMinutes);
				var seconds = Mathf.FloorToInt(RewardedVideoTimerService.TimeLeft.Seconds);
				minutes = Mathf.Max(0, minutes);
				seconds = Mathf.Max(0, seconds);

				// When the countdown is already at 00:00, the button stays disabled with no timer.
				// A later RewardedVideoReady or AdReady signal refreshes it.
				if (minutes == 0 && seconds == 0)
				{
					View.RewardedVideoButton.interactable = false;
					View.RewardedTimerContainer.SetActive(false);
					return;
				}

				View.RewardedTimerText.text = minutes.ToString().PadLeft(2, '0') + ":" + seconds.ToString().PadLeft(2, '0');

				// The tweened value is not used; the tween only gives a per-frame callback for
				// timeLeft seconds. Each tick reads TimeLeft again. At 00:00 it calls
				// UpdateRewardedVideoButton, which kills this tween, and OnComplete also refreshes
				// the button.
				_rewardedTimer = DOVirtual.Float(0f, timeLeft, timeLeft, (val) =>
				{
					minutes = Mathf.FloorToInt((float)RewardedVideoTimerService.TimeLeft.TotalMinutes);
					seconds = Mathf.FloorToInt(RewardedVideoTimerService.TimeLeft.Seconds);
					minutes = Mathf.Max(0, minutes);
					seconds = Mathf.Max(0, seconds);
					if (minutes == 0 && seconds == 0) UpdateRewardedVideoButton();
					View.RewardedTimerText.text = minutes.ToString().PadLeft(2, '0') + ":" + seconds.ToString().PadLeft(2, '0');
				}).OnComplete(UpdateRewardedVideoButton);
			}
			else
			{
				// The loop plays particles, scales the diamonds to 1.2 and back in 0.5 s each,
				// waits 5 s, then clears the particles. It repeats every 6 s until killed.
				_rewardedSequence = DOTween.Sequence();
				_rewardedSequence.AppendCallback(() =>
				{
					View.RewardedParticles.gameObject.SetActive(true);
					View.RewardedParticles.Play();
				});
				_rewardedSequence.Append(View.RewardedDiamondsContainer.DOScale(1.2f, .5f));
				_rewardedSequence.AppendCallback(() =>
				{
					View.RewardedParticles.gameObject.SetActive(true);
					View.RewardedParticles.Play();
				});
				_rewardedSequence.Append(View.RewardedDiamondsContainer.DOScale(1f, .5f));
				_rewardedSequence.AppendInterval(5f);
				_rewardedSequence.AppendCallback(() =>
				{
					View.RewardedParticles.gameObject.SetActive(false);
					View.RewardedParticles.Clear();
				});
				_rewardedSequence.SetLoops(-1);
			}
		}

		void OnRewardedVideoButtonClicked()
		{
			if (TutorialService.IsStepForced()) return;
			// Clicking while the video is not ready only refreshes the display.
			if (!RewardedVideoTimerService.IsReady)
			{
				UpdateRewardedVideoButton();
				return;
			}
			// The banner is hidden and a loading view and disabled button cover the wait until the
			// ad reports back.
			AdService.Hide(AdType.Banner);
			ViewManagerService.Get<LoadingView>(true);

			View.RewardedVideoButton.interactable = false;
			_adType = RewardedVideoTimerService.GetAdType();

			if (AdService.IsReady(_adType))
			{
				AnalyticsService.Router.LogCustom("playVideo", new Dictionary<string, object> {
					{ "score", IngameModel.Score },
					{ "level", IngameModel.Level }
				});
				// The fallback timer starts before Show, so a Show that never reports back still
				// ends in AdFailed after 10 s.
				StartAdTimer();
				AdService.Show(_adType);
			}
			else
			{
				// Falls back to the other full-screen type. For example, an Interstitial that is
				// not ready is retried as Rewarded. Any type other than Rewarded maps to
				// Interstitial.
				_adType = _adType == AdType.Rewarded ? AdType.Interstitial : AdType.Rewarded;

				if (AdService.IsReady(_adType))
				{
					AnalyticsService.Router.LogCustom("playVideo", new Dictionary<string, object> {
						{ "score", IngameModel.Score },
						{ "level", IngameModel.Level }
					});
					StartAdTimer();
					AdService.Show(_adType);
				}
				else
				{
					// With no ad ready, the banner, loading view and button go back to their
					// normal state.
					if (!TutorialService.IsStepForced() && !ApplicationModel.NoAds) AdService.Show(AdType.Banner);
					ViewManagerService.Destroy<LoadingView>();
					UpdateRewardedVideoButton();
				}
			}
		}

		void StopAdTimer()
		{
			if (_adTimer == null) return;
			_adTimer.Kill();
			_adTimer = null;
		}

		void StartAdTimer()
		{
			StopAdTimer();
			_adTimer = DOVirtual.DelayedCall(10f, AdFailed);
		}

		void OnAdShowing(AdType type)
		{
			// A showing banner hides the logo. A non-banner ad that shows proves it started, so
			// the fallback timer stops.
			if(type == AdType.Banner)
			{
				View.LogoContainer.gameObject.SetActive(false);
				return;
			}

			StopAdTimer();
		}

		void OnAdCompleted(AdType type, bool status)
		{
			// A closed banner brings the logo back.
			if (type == AdType.Banner)
			{
				View.LogoContainer.gameObject.SetActive(true);
				return;
			}

			StopAdTimer();

			// After game over the handler stops here, leaving the banner, loading view and reward
			// untouched.
			if (IngameModel.State == GameState.GameOver) return;

			if (!TutorialService.IsStepForced() && !ApplicationModel.NoAds && ApplicationModel.HasInternet)
				AdService.Load(AdType.Banner, AdPosition.Top, true);
			
			ViewManagerService.Destroy<LoadingView>();

			// The reward is collected only for a successful ad of the type this screen requested.
			// _adType is cleared first, also on failure, so neither a repeated completion signal
			// nor a later ad of the same type collects for it.
			if (_adType == type)
			{
				_adType = AdType.None;
				if (status) RewardedVideoTimerService.Collect();
			}

			UpdateRewardedVideoButton();
		}

		/// <summary>
		/// Runs when the 10 s fallback fires. _adType is left as it was, so a late completion of
		/// the requested type still collects the reward.
		/// </summary>
		void AdFailed()
		{
			ViewManagerService.Destroy<LoadingView>();
			UpdateRewardedVideoButton();
			ViewManagerService.Create<AlertView>().ContentText.text = LocalizationService._("There is a technical problem.\nPlease try again later.");
		}

		void OnRewardedVideoCollected(int reward)
		{
			UpdateRewardedVideoButton();

			// The diamond reward starts from the rewarded button's world position.
			GiveDiamonds.Dispatch(new GiveDiamondsVO
			{
				From = View.RewardedVideoButton.transform.position,
				Diamonds = reward
			});
		}

		void OnRewardedVideoReady()
		{
			UpdateRewardedVideoButton();
		}

		void OnInAppPurchaseButtonClicked()
		{
			if (TutorialService.IsStepForced()) return;

			// The game stays paused until the purchase view closes, and that close also releases
			// the queue slot.
			PauseGame.Dispatch(true);
			PlayAudio.Dispatch(Sounds.Instance.UiClick, 1f);
			AnalyticsService.Router.LogCustom("game_iap_view", null);
			WindowQueueService.Queue(() =>
			{
				var view = ViewManagerService.Create<IAPView>();
				view.OnDestroyed.AddListener(() =>
				{
					PauseGame.Dispatch(false);
					WindowQueueService.Done();
				});
			});
		}

		/// <summary>
		/// Each logo half starts 470 units off to its side at its own Y, then slides back to its
		/// layout position over 1 s.
		/// </summary>
		void AnimateLogo()
		{
			var position = View.LogoPart1.anchoredPosition;
			View.LogoPart1.anchoredPosition = new Vector2(-470f, position.y);
			View.LogoPart1.DOAnchorPos(position, 1f);

			position = View.LogoPart2.anchoredPosition;
			View.LogoPart2.anchoredPosition = new Vector2(470f, position.y);
			View.LogoPart2.DOAnchorPos(position, 1f);
		}

		void OnHasMoveRight(bool status)
		{
			View.SetMoveAvailable(status);
		}

		void OnHasTrashRight(bool status)
		{
			View.SetTrashAvailable(status);
		}

		/// <summary>
		/// The count badge shows only above 1, and the text is empty at 0. Above 999 the number is
		/// hidden and the infinity icon shows; for example, 5 shows "5" and 1000 shows the icon.
		/// Availability follows count &gt; 0.
		/// </summary>
		void OnTrashRightCount(int count)
		{
			View.TrashRightCount.SetActive(count > 1);
			View.TrashRightCountText.text = count > 0 ? count.ToString() : string.Empty;
			View.TrashRightCountText.gameObject.SetActive(count <= 999);
			View.TrashInfinite.SetActive(count > 999);
			OnHasTrashRight(count > 0);
		}

		void OnMoveRightCount(int count)
		{
			View.MoveRightCount.SetActive(count > 1);
			View.MoveRightCountText.text = count > 0 ? count.ToString() : string.Empty;
			View.MoveRightCountText.gameObject.SetActive(count <= 999);
			View.MoveInfinite.SetActive(count > 999);
			OnHasMoveRight(count > 0);
		}

		void OnTrashesChanged(int count)
		{
			// Changed counts go through the same display logic as the count signals.
			OnTrashRightCount(count);
		}

		void OnMovesChanged(int count)
		{
			OnMoveRightCount(count);
		}

		void OnNextTilesGenerated(TileVO[] tiles)
		{
			// After new tiles, button availability is set again from the model counts.
			View.SetMoveAvailable(IngameModel.MoveRightCount > 0);
			View.SetTrashAvailable(IngameModel.TrashRightCount > 0);
		}

		IEnumerator SendTileContainerPositions()
		{
			// Waiting for the end of the frame plus 0.3 s lets the layout settle before container
			// world positions are read. The Vector2 conversion drops Z.
			yield return new WaitForEndOfFrame();
			yield return new WaitForSeconds(.3f);

			var positions = new Vector2[View.TileContainers.Length];

			for (var i = 0; i < positions.Length; i++)
			{
				positions[i] = View.TileContainers[i].position;
			}

			UpdateTileContainerPositions.Dispatch(positions);
		}

		void OnScoreChanged(int score)
		{
			if (_scoreTween != null)
			{
				// Kill(false) stops the old count-up without jumping to its end value. The new
				// tween starts from the number on screen; for example, a label at 120 heading to
				// 200 that receives 260 counts from 120 to 260.
				_scoreTween.Kill(false);
				_scoreTween = null;
			}

			var before = int.Parse("0" + View.ScoreText.text);

			_scoreTween = DOVirtual.Float(before, score, .5f, val =>
			{
				// Rounding up means the label reaches the exact target at the end of the tween.
				View.ScoreText.text = Mathf.CeilToInt(val).ToString();
			});

			View.ScoreText.transform.DOKill();
			// The label grows to 1.5x in 0.1 s and shrinks back after 0.4 s. DOKill first cancels
			// a pulse that is still running.
			View.ScoreText.transform.DOScale(1.5f, .1f);
			View.ScoreText.transform.DOScale(1f, .1f).SetDelay(.4f);

			ApplicationModel.HighScore = score;

			UpdateProgressBar();
			AdTimerService.Continue(IngameModel.Level);
			
			// Overtake check: the entry at index MeFacebook.OrderInt - 2 is compared with the new
			// score. For example, OrderInt 4 picks index 2. It must score below the player and be
			// a different id.
			if (_facebookList != null && LeaderboardService.MeFacebook != null)
			{
				var index = LeaderboardService.MeFacebook.OrderInt - 2;

				if (index >= 0 && index < _facebookList.Length && _facebookList[index] != null && _facebookList[index].ScoreLong < score && _facebookList[index].Id != LeaderboardService.MeFacebook.Id)
				{
					var other = _facebookList[index];
					var me = LeaderboardService.MeFacebook;

					// The stored value is the other player's score, so the same player at the same
					// score is announced once.
					if ((int)other.ScoreLong != PersistenceService.GetInt("Challenges." + other))
					{
						PersistenceService.SetInt("Challenges." + other, (int)other.ScoreLong);

						// The orders are swapped on the shared entries so the challenge view shows
						// the player above the overtaken one.
						var tempOrder = me.Order;
						me.Order = other.Order;
						me.Score = score.ToString();
						other.Order = tempOrder;

						ViewManagerService.Destroy<ChallengeView>();
						me.Score = IngameModel.Score.ToString();

						WindowQueueService.Queue(() =>
						{
							ViewManagerService.Create<ChallengeView>().Set(me, other).OnDestroyed.AddOnce(WindowQueueService.Done);
						});
						UserToUserChallengeNotification.Dispatch(new ChallengeEntryVO { Me = me, Other = other });
						View.ConfettiParticles.Stop();
						View.ConfettiParticles.Play();
					}

					// The list is cleared and fetched again, so no further overtake is checked
					// until fresh data arrives.
					_facebookList = null;

					LeaderboardService.GetFacebook().Then(list =>
					{
						if (View == null || View.gameObject == null) return;
						if (list != null && list.Length > 0) _facebookList = list;
					});
				}
			}
		}

		/// <summary>
		/// Runs only as a window-queue action and calls Done on every path: while a slide is
		/// running, when the slide completes, and when the lock stays. The plus buttons appear at
		/// the shop unlock level, and the lock slides away at the booster unlock level.
		/// </summary>
		void UpdateBottomLock()
		{
			var minLevel = 10;
			minLevel = FirebaseRemoteConfigHelper.IntValue(FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.IngameShop.UnlockLevel));

			View.MovePlus.SetActive(IngameModel.Level >= minLevel);
			View.TrashPlus.SetActive(IngameModel.Level >= minLevel);

			if (_bottomLockAnimating)
			{
				WindowQueueService.Done();
				return;
			}

			minLevel = 5;
			minLevel = FirebaseRemoteConfigHelper.IntValue(FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.Booster.UnlockLevel));

			if (IngameModel.Level >= minLevel)
			{
				_bottomLockAnimating = true;
				var rect = View.BottomLockContainer.GetComponent<RectTransform>();
				rect.DOKill();
				// The container slides down to Y -160 over 1 s and is then deactivated. The
				// one-time Boosters help is queued before Done, so it shows after this slot is
				// released.
				rect.DOAnchorPosY(-160, 1f).OnComplete(() =>
				{
					View.BottomLockContainer.SetActive(false);
					_bottomLockAnimating = false;

					if (!PersistenceService.GetBool("HowTo." + HowToType.Boosters))
					{
						PersistenceService.SetBool("HowTo." + HowToType.Boosters, true);
						WindowQueueService.Queue(() =>
						{
							ShowHowTo(HowToType.Boosters);
						});
					}

					WindowQueueService.Done();
				});
			}
			else
			{
				View.BottomLockContainer.SetActive(true);
				WindowQueueService.Done();
			}
		}

		void OnOneSignalNotification(OSNotification notification, bool opened)
		{
			// While the HUD is inactive the notification is neither handled nor cleared.
			if (!View.gameObject.activeSelf) return;

			// A payload without a type entry is cleared without showing anything.
			if (notification == null || notification.payload == null || notification.payload.additionalData == null || notification.payload.additionalData.Count == 0 || !notification.payload.additionalData.ContainsKey("type"))
			{
				OneSignal.ClearOneSignalNotifications();
				return;
			}

			switch (notification.payload.additionalData["type"].ToString())
			{
			case "challenge":

				// In a challenge, the other player's fields form the winner and the player's own
				// fields form the loser. The view paints its top in MineColor and its bottom in
				// OtherColor.
				var winner = new LeaderboardEntryVO
				{
					Type = LeaderboardEntryVO.EntryType.Facebook,
					Name = notification.payload.additionalData["other_name"].ToString(),
					Score = notification.payload.additionalData["other_score"].ToString(),
					Order = notification.payload.additionalData["other_order"].ToString(),
					PhotoUrl = notification.payload.additionalData["other_photo"].ToString()
				};

				var loser = new LeaderboardEntryVO
				{
					Type = LeaderboardEntryVO.EntryType.Facebook,
					Name = notification.payload.additionalData["name"].ToString(),
					Score = notification.payload.additionalData["score"].ToString(),
					Order = notification.payload.additionalData["order"].ToString(),
					PhotoUrl = notification.payload.additionalData["photo"].ToString()
				};

				WindowQueueService.Queue(() =>
				{
					var view = ViewManagerService.Create<ChallengeView>().Set(winner, loser);
					view.TopBackground.color = view.MineColor;
					view.TopFlap.color = view.MineColor;
					view.BottomBackground.color = view.OtherColor;
					view.BottomFlap.color = view.OtherColor;
					view.OnDestroyed.AddOnce(WindowQueueService.Done);

					// The cached Facebook list is cleared and refetched because the ranks it holds
					// have changed.
					_facebookList = null;
					LeaderboardService.GetFacebook().Then(list =>
					{
						if (View == null || View.gameObject == null) return;
						if (list != null && list.Length > 0) _facebookList = list;
					});
				});
				break;
			}

			OneSignal.ClearOneSignalNotifications();
		}

		void OnIngameLeaderboardReady(LeaderboardEntryVO[] list, bool goingUp)
		{
			// An automatic leaderboard popup is dropped while one is already open.
			if (ViewManagerService.GetOnly<IngameLeaderboardView>() != null) return;

			// The button stays disabled and parked off screen while the view is open. It slides
			// back and re-enables when the view closes, and the queue slot is then released.
			View.IngameLeaderboardButton.interactable = false;

			WindowQueueService.Queue(() =>
			{
				var rect = View.IngameLeaderboardButton.GetComponent<RectTransform>();

				rect.DOKill();
				rect.DOAnchorPosX(-90f, .3f);

				var view = ViewManagerService.Create<IngameLeaderboardView>();
				view.List = list;
				view.GoingUp = goingUp;
				view.OnDestroyed.AddOnce(() =>
				{
					rect.DOKill();
					rect.DOAnchorPosX(-9f, .3f).OnComplete(() =>
					{
						View.IngameLeaderboardButton.interactable = true;
					});

					WindowQueueService.Done();
				});
			});
		}

		void OnIngameLeaderboardButton()
		{
			// Manual opening skips the window queue, so no Done is needed. It is refused during a
			// forced tutorial step, while a leaderboard is open, or when the list is null or
			// empty.
			if (TutorialService.IsStepForced() || ViewManagerService.GetOnly<IngameLeaderboardView>() != null) return;

			var list = LeaderboardService.GetIngameLeaderboardList();
			if (list == null || list.Length == 0) return;

			View.IngameLeaderboardButton.interactable = false;

			var rect = View.IngameLeaderboardButton.GetComponent<RectTransform>();

			rect.DOKill();
			rect.DOAnchorPosX(-90f, .3f);

			var view = ViewManagerService.Create<IngameLeaderboardView>();
			view.List = list;
			view.Animated = false;
			view.OnDestroyed.AddOnce(() =>
			{
				rect.DOKill();
				rect.DOAnchorPosX(-9f, .3f).OnComplete(() =>
				{
					View.IngameLeaderboardButton.interactable = true;
				});
			});
		}

		void OnDiamondsChanged(int diamonds)
		{
			// Queued so that rapid changes animate one after another, each starting from the value
			// shown on screen. For example, from 50 to 80 a "+30" floater rises and shrinks, and
			// the counter runs 50 to 80 after a 0.3 s delay. A decrease counts down at once with
			// no floater.
			DiamondQueueService.Queue(() =>
			{
				var before = int.Parse("0" + View.DiamondsText.text);
				var diff = diamonds - before;
				var hasEarnedDiamondsText = false;

				if (diff > 0)
				{
					var go = Object.Instantiate(View.EarnedDiamondsText.gameObject);
					var rect = go.GetComponent<RectTransform>();
					var text = go.GetComponent<TextMeshProUGUI>();
					rect.SetParent(View.EarnedDiamondsText.transform.parent, false);
					rect.DOKill(true);
					rect.localScale = Vector3.one;
					// The floater starts at (25, -55), rises to Y 0 over 0.6 s after 0.3 s,
					// shrinks after 0.7 s, and is destroyed when the rise completes.
					rect.anchoredPosition = new Vector2(25f, -55f);
					text.text = "+" + diff;
					text.gameObject.SetActive(true);
					go.SetActive(true);
					rect.DOScale(.0f, .2f).SetDelay(.7f);
					rect.DOAnchorPosY(0f, .6f).SetDelay(.3f).OnComplete(() =>
					{
						Object.DestroyImmediate(go);
					});
					hasEarnedDiamondsText = true;
				}

			DOVirtual.
				Float(before, diamonds, .5f, val =>
				{
					View.DiamondsText.text = Mathf.CeilToInt(val).ToString();
				}).
				SetDelay(hasEarnedDiamondsText ? 0.3f : 0.0f).
				OnComplete(() =>
				{
					// The next queued diamond change waits for this completion.
					DiamondQueueService.Done();
				});		
			});
		}

		void OnLevelUp(int level)
		{
			ApplicationModel.MaxLevel = level;

			// The bar fills to full width in 0.3 s. Its completion plays particles, resets the
			// width to 0 and animates to the progress for the new level.
			var size = View.ProgressBar.sizeDelta;
			size.x = View.ProgressBarFullWidth;

			View.ProgressBar.DOKill();
			View.ProgressBar.DOSizeDelta(size, .3f).SetEase(Ease.OutSine).OnComplete(() =>
			{
				View.LevelUpParticles.gameObject.SetActive(true);
				View.LevelUpParticles.Play();
				size.x = 0f;
				View.ProgressBar.sizeDelta = size;
				UpdateProgressBar();
			});

			// The badge popup is skipped while the checkpoint offer is pending or open.
			if (!_checkPointShown && BadgeModel.Has(level))
			{
				WindowQueueService.Queue(() =>
				{
					ViewManagerService.Destroy<BadgeView>();
					var view = ViewManagerService.Create<BadgeView>();
					view.Level = level;
					view.OnDestroyed.AddOnce(WindowQueueService.Done);
				});
			}

			// The checkpoint comes from IngameModel.Level, not the level argument. Applying it
			// before queuing means a repeat level-up does not queue the same checkpoint again.
			var checkPointLevel = CheckpointModel.Calculate(IngameModel.Level);

			if (checkPointLevel > CheckpointModel.Last)
			{
				CheckpointModel.Apply(checkPointLevel);

				WindowQueueService.Queue(() =>
				{
					var view = ViewManagerService.Create<CheckpointIngameView>();
					view.Level = checkPointLevel;
					view.OnDestroyed.AddOnce(() =>
					{
						WindowQueueService.Done();
					});
				});
			}

			// Popups queue in this order: badge, checkpoint, bottom lock, notification prompt,
			// green tile help, concrete help.
			WindowQueueService.Queue(UpdateBottomLock);

			var notificationPromptMod = 5;
			var concreteMinimum = 30;
			var newGreenMinimum = 20;
			notificationPromptMod = FirebaseRemoteConfigHelper.IntValue(FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.NotificationPrompt.LevelMod));
			concreteMinimum = FirebaseRemoteConfigHelper.IntValue(FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.Concrete.Minimum));
			newGreenMinimum = FirebaseRemoteConfigHelper.IntValue(FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.NewTileLevels.Green));

			// The prompt appears on each multiple of LevelMod, for example levels 5, 10 and 15 for
			// 5, and only if OneSignal can still prompt.
			if (level >= notificationPromptMod && level % notificationPromptMod == 0 && OneSignalService.IsPromptable)
			{
				WindowQueueService.Queue(() =>
				{
					ViewManagerService.Create<NotificationPromptView>().OnDestroyed.AddOnce(WindowQueueService.Done);
				});
			}

			if (level >= newGreenMinimum && !PersistenceService.GetBool("HowTo." + HowToType.GreenTile))
			{
				PersistenceService.SetBool("HowTo." + HowToType.GreenTile, true);
				WindowQueueService.Queue(() =>
				{
					ShowHowTo(HowToType.GreenTile);
				});
			}

			if (level >= concreteMinimum && !PersistenceService.GetBool("HowTo." + HowToType.Concrete))
			{
				PersistenceService.SetBool("HowTo." + HowToType.Concrete, true);
				WindowQueueService.Queue(() =>
				{
					ShowHowTo(HowToType.Concrete);
				});
			}

			PlayAudio.Dispatch(GameSounds.Instance.LevelUp, 1f);

			AdTimerService.Continue(IngameModel.Level);

			// Analytics closes the previous level and opens this one. Level 1 has no previous
			// level to close.
			if (level > 1) AnalyticsService.Router.LogLevelEnd((level - 1).ToString());
			AnalyticsService.Router.LogLevelStart(level.ToString());
		}

		void OnGameOver()
		{
			ShowGameOver.Dispatch();
		}

		void UpdateProgressBar()
		{
			var size = View.ProgressBar.sizeDelta;
			// Progress is capped at 1; for example, a full width of 400 and progress 0.35 give a
			// width of 140.
			size.x = View.ProgressBarFullWidth * Mathf.Min(1f, IngameModel.GetLevelProgress());

			View.ProgressBar.DOKill();
			View.ProgressBar.DOSizeDelta(size, .3f).SetEase(Ease.OutSine);
			View.LevelText.text = LocalizationService._("Lvl {0}", IngameModel.Level);
		}

		InfoView ShowInfo()
		{
			PauseGame.Dispatch(true);

			// Pauses the game and gets or creates the info view.
			return ViewManagerService.Get<InfoView>(true);
		}

		void OnPauseButtonClicked()
		{
			if (TutorialService.IsStepForced()) return;
			PlayAudio.Dispatch(Sounds.Instance.UiClick, 1f);
			PauseGame.Dispatch(true);
			ViewManagerService.Get<PauseView>(true);
		}

		void OnMoveButtonClicked()
		{
			if (TutorialService.IsStepForced()) return;

			PlayAudio.Dispatch(Sounds.Instance.UiClick, 1f);
			var minLevel = 10;
			minLevel = FirebaseRemoteConfigHelper.IntValue(FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.IngameShop.UnlockLevel));

			// Below the shop unlock level the Move button queues its help. At or above it, the
			// shop opens at once on the move tab, and closing it unpauses the game.
			if (IngameModel.Level < minLevel)
			{
				WindowQueueService.Queue(() =>
				{
					ShowHowTo(HowToType.Move);
				});
			}
			else
			{
				PauseGame.Dispatch(true);
				AnalyticsService.Router.LogCustom("move_shop_view", null);
				var view = ViewManagerService.Create<IngameShopView>();
				view.StartWithTrashTab = false;
				view.OnDestroyed.AddOnce(() =>
				{
					PauseGame.Dispatch(false);
				});
			}
		}

		void OnTrashButtonClicked()
		{
			var minLevel = 10;
			minLevel = FirebaseRemoteConfigHelper.IntValue(FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.IngameShop.UnlockLevel));

			// Below the shop unlock level the Trash button does nothing.
			if (IngameModel.Level < minLevel) return;

			PlayAudio.Dispatch(Sounds.Instance.UiClick, 1f);
			PauseGame.Dispatch(true);
			AnalyticsService.Router.LogCustom("trash_shop_view", null);
			var view = ViewManagerService.Create<IngameShopView>();
			view.StartWithTrashTab = true;
			view.OnDestroyed.AddOnce(() =>
			{
				PauseGame.Dispatch(false);
			});
		}

		void OnAdReady(AdType type, bool ready)
		{
			// Any change in ad readiness refreshes the rewarded button.
			UpdateRewardedVideoButton();
		}

		void OnTutorialHighlight(GridPositionVO[] positions)
		{
			// The mask is hidden first, so it clears when highlights end. It shows again if any
			// highlighted position has both X and Y below 0.
			View.TrashMask.SetActive(false);

			if (positions == null || positions.Length == 0) return;

			for (var i = 0; i < positions.Length; i++)
			{
				var pos = positions[i];
				if (pos == null || pos.X > -1 || pos.Y > -1) continue;
				View.TrashMask.SetActive(true);
				break;
			}
		}

		public override void OnRemove()
		{
			// Closes the overlays tied to this HUD, pops the breadcrumb and unsubscribes the
			// signal handlers. Killing the timers and tweens keeps their callbacks from touching
			// the removed view, and the method then hides the banner, destroys both queues and
			// pauses the ad countdown.
			ViewManagerService.Destroy<ChallengeView>();
			ViewManagerService.Destroy<IngameLeaderboardView>();

			BreadcrumbsService.Pop(View);

			FirebaseUserDataUpdated.RemoveListener(OnFirebaseUserDataUpdated);
			LanguageChanged.RemoveListener(OnLanguageChanged);
			TutorialStarted.RemoveListener(OnTutorialStarted);
			TutorialCompleted.RemoveListener(OnTutorialCompleted);
			AdShowing.RemoveListener(OnAdShowing);
			AdCompleted.RemoveListener(OnAdCompleted);
			DiamondsChanged.RemoveListener(OnDiamondsChanged);
			ScoreChanged.RemoveListener(OnScoreChanged);
			LevelUp.RemoveListener(OnLevelUp);
			GameOver.RemoveListener(OnGameOver);
			HasMoveRight.RemoveListener(OnHasMoveRight);
			HasTrashRight.RemoveListener(OnHasTrashRight);
			TrashRightCount.RemoveListener(OnTrashRightCount);
			MoveRightCount.RemoveListener(OnMoveRightCount);
			RewardedVideoCollected.RemoveListener(OnRewardedVideoCollected);
			RewardedVideoReady.RemoveListener(OnRewardedVideoReady);
			NextTilesGenerated.RemoveListener(OnNextTilesGenerated);
			TutorialStepChanged.RemoveListener(OnTutorialStepChanged);
			IngameTurnChanged.RemoveListener(OnIngameTurnChanged);
			ScoreApplied.RemoveListener(OnScoreApplied);
			AdReady.RemoveListener(OnAdReady);
			OneSignalNotification.RemoveListener(OnOneSignalNotification);
			IngameLeaderboardReady.RemoveListener(OnIngameLeaderboardReady);
			FoundLastNumbersMatch.RemoveListener(OnFoundLastNumbersMatch);
			TutorialHighlight.RemoveListener(OnTutorialHighlight);
			LeaderboardReady.RemoveListener(OnLeaderboardReady);
			AdTimerTick.RemoveListener(OnAdTimerTick);
			CheckPointLoaded.RemoveListener(OnCheckPointLoaded);
			TrashesChanged.RemoveListener(OnTrashesChanged);
			MovesChanged.RemoveListener(OnMovesChanged);
			TileDragStarted.RemoveListener(OnTileDragStarted);
			TileDragEnded.RemoveListener(OnTileDragEnded);
			BoosterDragStarted.RemoveListener(OnBoosterDragStarted);
			BoosterDragEnded.RemoveListener(OnBoosterDragEnded);

			StopAdTimer();

			if (_scoreTween != null)
			{
				_scoreTween.Kill();
				_scoreTween = null;
			}

			if (_rewardedTimer != null)
			{
				_rewardedTimer.Kill();
				_rewardedTimer = null;
			}

			if (_rewardedSequence != null)
			{
				_rewardedSequence.Kill();
				_rewardedSequence = null;
			}

			AdService.Hide(AdType.Banner);
			DiamondQueueService.Destroy();
			WindowQueueService.Destroy();
			AdTimerService.Pause();
		}
	}
}
