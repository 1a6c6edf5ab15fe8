/*
 * Simulates an ad provider inside the editor: loading and showing ads only flip in-memory flags
 * and raise the injected signals, with no SDK behind them. Three dictionaries keyed by AdType hold
 * the ready, showing and blocked state. Load marks a type ready, raises its type-specific ready
 * signal and then the generic AdReady, and can chain straight into Show. Show marks the type
 * showing, raises the showing signals and starts a coroutine through the routine runner. For
 * non-banner types that coroutine ends the ad three seconds later, while banners stay up until
 * Hide closes them.
 */
using Assets.Core.AdService.Enums;
using Assets.Core.AdService.Interfaces;
using Assets.Core.AdService.Signals;
using Assets.Core.RoutineRunnerService.Interfaces;
using System.Collections;
using System.Collections.Generic;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using UnityEngine;

namespace Assets.Core.AdService.Services
{
	public class EditorAdService : IAdService 
	{
		/// <summary>
		/// Filled in by StrangeIoC property injection after construction, so none of these are
		/// usable inside the constructor; Show needs this one to run the completion coroutine.
		/// </summary>
		[Inject]
		public IRoutineRunnerService RoutineRunnerService { get; set; }

		/// <summary>
		/// Each generic signal carries the AdType and is raised after the matching type-specific
		/// signal, so one listener can follow every type.
		/// </summary>
		[Inject]
		public AdReadySignal AdReady { get; set; }
		[Inject]
		public AdShowingSignal AdShowing { get; set; }
		[Inject]
		public AdCompletedSignal AdCompleted { get; set; }

		[Inject]
		public BannerAdReadySignal BannerAdReady { get; set; }
		[Inject]
		public BannerAdShowingSignal BannerAdShowing { get; set; }
		[Inject]
		public BannerAdClosedSignal BannerAdClosed { get; set; }

		[Inject]
		public InterstitialAdReadySignal InterstitialAdReady { get; set; }
		[Inject]
		public InterstitialAdShowingSignal InterstitialAdShowing { get; set; }
		[Inject]
		public InterstitialAdCompletedSignal InterstitialAdCompleted { get; set; }

		[Inject]
		public RewardedAdReadySignal RewardedAdReady { get; set; }
		[Inject]
		public RewardedAdShowingSignal RewardedAdShowing { get; set; }
		[Inject]
		public RewardedAdCompletedSignal RewardedAdCompleted { get; set; }

		/// <summary>
		/// Seeded with None, Banner, Interstitial and Rewarded, all false. IsReady and IsShowing
		/// index these directly, so any other AdType throws KeyNotFoundException there, while
		/// IsBlocked checks ContainsKey and answers false.
		/// </summary>
		private Dictionary<AdType, bool> _isReady;
		private Dictionary<AdType, bool> _isShowing;
		private Dictionary<AdType, bool> _isBlocked;
		public EditorAdService()
		{
			_isReady = new Dictionary<AdType, bool>
			{
				{ AdType.None, false },
				{ AdType.Banner, false },
				{ AdType.Interstitial, false },
				{ AdType.Rewarded, false }
			};
			_isShowing = new Dictionary<AdType, bool>
			{
				{ AdType.None, false },
				{ AdType.Banner, false },
				{ AdType.Interstitial, false },
				{ AdType.Rewarded, false }
			};
			_isBlocked = new Dictionary<AdType, bool>
			{
				{ AdType.None, false },
				{ AdType.Banner, false },
				{ AdType.Interstitial, false },
				{ AdType.Rewarded, false }
			};
		}

		public bool IsReady (AdType type)
		{
			return _isReady[type];
		}

		public bool IsShowing (AdType type)
		{
			return _isShowing[type];
		}

		public bool IsBlocked(AdType type)
		{
			return _isBlocked.ContainsKey(type) && _isBlocked[type];
		}

		public void Load (AdType type, bool showWhenReady = false)
		{
			Load(type, AdPosition.None, showWhenReady);
		}

		public void Load(AdType type, AdPosition position, bool showWhenReady = false)
		{
			// A blocked type returns before any flag or signal changes, so listeners waiting for
			// AdReady hear nothing.
			if (IsBlocked(type)) {
				return;
			}
			// Nothing in this class sets a ready flag back to false, so after one Load IsReady
			// stays true for that type.
			_isReady[type] = true;

			switch (type) {
				case AdType.Banner:
					BannerAdReady.Dispatch(true);
					break;
				case AdType.Interstitial:
					InterstitialAdReady.Dispatch(true);
					break;
				case AdType.Rewarded:
					RewardedAdReady.Dispatch(true);
					break;
			}
			AdReady.Dispatch(type, true);

			if (showWhenReady) {
				Show(type);
			}
		}

		public void Show (AdType type)
		{
			if (IsBlocked(type)) {
				return;
			}
			_isShowing[type] = true;

			switch (type)
			{
				case AdType.Banner:
					BannerAdShowing.Dispatch();
					break;
				case AdType.Interstitial:
					InterstitialAdShowing.Dispatch();
					break;
				case AdType.Rewarded:
					RewardedAdShowing.Dispatch();
					break;
			}
			AdShowing.Dispatch(type);

			// Completion is deferred. For example, Show(Rewarded) raises RewardedAdShowing and
			// AdShowing now, then RewardedAdCompleted(true) and AdCompleted(Rewarded, true) three
			// seconds later.
			RoutineRunnerService.StartCoroutine(CompleteAd(type));
		}

		public void Hide ()
		{
			Hide(AdType.None);
		}

		/// <summary>
		/// None is handled as the banner, so Hide() closes the banner; Interstitial and Rewarded
		/// fall through and finish only via CompleteAd. The close signals fire even if no banner
		/// was showing, and the blocked flag is not consulted.
		/// </summary>
		public void Hide (AdType type)
		{
			switch (type)
			{
				case AdType.None:
				case AdType.Banner:
					_isShowing[AdType.Banner] = false;
					BannerAdClosed.Dispatch();
					AdCompleted.Dispatch(AdType.Banner, true);
					break;
			}
		}

		/// <summary>
		/// A new block does not stop a CompleteAd coroutine already running, so an ad shown before
		/// the block still reports completion.
		/// </summary>
		public void SetBlocked(AdType type, bool status) {
			_isBlocked[type] = status;
		}

		IEnumerator CompleteAd(AdType type) {
			// Banners leave _isShowing[Banner] true here until Hide clears it.
			if (type == AdType.Banner) {
				yield break;
			}

			// WaitForSeconds counts scaled game time, so with Time.timeScale at zero completion
			// never arrives.
			yield return new WaitForSeconds(3.0f);

			_isShowing[type] = false;

			switch (type)
			{
				case AdType.Banner:
					BannerAdClosed.Dispatch();
					break;
				case AdType.Interstitial:
					InterstitialAdCompleted.Dispatch();
					break;
				case AdType.Rewarded:
					RewardedAdCompleted.Dispatch(true);
					break;
			}
			AdCompleted.Dispatch(type, true);
		}
	}
}
