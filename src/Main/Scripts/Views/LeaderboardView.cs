/*
 * Drives a three-tab leaderboard screen with Global, Country and Facebook lists. The mediator
 * switches tabs on button clicks, asks the leaderboard service for each list, and rebuilds the
 * matching scroll list from item prefabs when a result arrives, either through the promise
 * handlers or the LeaderboardReady signal. A single DelayedCall held in _timer is restarted when
 * the Global or Country tab is chosen and stopped once a non-empty list arrives. If that timer
 * fires, a request fails or a list comes back empty, every list is hidden and the no-connection
 * panel shows. The Facebook reward label and diamond are refreshed after most of these state
 * changes.
 */
using Assets.Core.LocalizationService.Services.Interfaces;
using Assets.Core.LocalizationService.Signals;
using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.Main.Scripts.Services;
using Assets.Main.Scripts.Services.Interfaces;
using Assets.Main.Scripts.Services.Signals;
using Assets.Main.Scripts.Services.VOs;
using Assets.Main.Scripts.Signals;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;


using DG.Tweening;

using Facebook.Unity;

using Firebase.RemoteConfig;

using TMPro;

using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 649

namespace Assets.Main.Scripts.Views {
	/// <summary>
	/// Inspector references for the screen, with one button, scroller, loading indicator and
	/// pinned-row container for each tab.
	/// </summary>
	internal class LeaderboardView : View {
		public GameObject ItemPrefab;
		[Header("Buttons")]
		public Button GlobalButton;
		public Button CountryButton;
		public Button FacebookButton;
		[Header("Scrollers")]
		public ScrollRect GlobalScroller;
		public ScrollRect CountryScroller;
		public ScrollRect FacebookScroller;
		[Header("My Containers")]
		public RectTransform GlobalMineContainer;
		public RectTransform CountryMineContainer;
		public RectTransform FacebookMineContainer;
		[Header("Loadings")]
		public GameObject GlobalLoading;
		public GameObject CountryLoading;
		public GameObject FacebookLoading;
		[Header("No Connection")]
		public GameObject NoConnection;
		[Header("Facebook")]
		public Image FacebookDiamond;
		public TextMeshProUGUI FacebookRewardText;
		[Header("Localizations")]
		public TextMeshProUGUI TitleText;
		public TextMeshProUGUI GlobalButtonText;
		public TextMeshProUGUI CountryButtonText;
		public TextMeshProUGUI FacebookButtonText;
		[Header("Colors")]
		public Color GlobalColor = Color.white;
		public Color CountryColor = Color.white;
		public Color FacebookColor = Color.white;
	}

	internal class LeaderboardViewMediator : Mediator {
		[Inject]
		public LeaderboardView View { get; set; }
		[Inject]
		public ILocalizationService LocalizationService { get; set; }
		[Inject]
		public LanguageChangedSignal LanguageChanged { get; set; }
		[Inject]
		public IPersistenceService PersistenceService { get; set; }
		[Inject]
		public FacebookLoginSignal FacebookLogin { get; set; }
		[Inject]
		public FacebookRewardGivedSignal FacebookRewardGived { get; set; }
		[Inject]
		public ILeaderboardService LeaderboardService { get; set; }
		[Inject]
		public LeaderboardReadySignal LeaderboardReady { get; set; }

		/// <summary>
		/// The pending no-connection DelayedCall, or null when none is scheduled. StartTimer kills
		/// any earlier one first, so at most one is pending.
		/// </summary>
		private Tween _timer;

		/// <summary>
		/// Localizes the texts and hides all three lists first, then subscribes, and only then
		/// selects the Global tab, which starts the timer and requests global data.
		/// </summary>
		public override void OnRegister() {
			LanguageChanged.AddListener(OnLanguageChanged);
			this.OnLanguageChanged(LocalizationService.GetCurrentLanguage());
			this.FacebookRewardGived.AddListener(this.UpdateReward);

			this.View.GlobalScroller.gameObject.SetActive(false);
			this.View.CountryScroller.gameObject.SetActive(false);
			this.View.FacebookScroller.gameObject.SetActive(false);
			// A loading indicator shows only when its list has no rows yet, so rows built earlier
			// stay visible instead of a spinner.
			this.View.GlobalLoading.SetActive(this.View.GlobalScroller.content.childCount == 0);
			this.View.CountryLoading.SetActive(this.View.CountryScroller.content.childCount == 0);
			this.View.FacebookLoading.SetActive(this.View.FacebookScroller.content.childCount == 0);
			this.View.NoConnection.SetActive(false);

			this.View.GlobalButton.onClick.AddListener(this.OnGlobalButtonClicked);
			this.View.CountryButton.onClick.AddListener(this.OnCountryButtonClicked);
			this.View.FacebookButton.onClick.AddListener(this.OnFacebookButtonClicked);

			this.LeaderboardReady.AddListener(this.OnLeaderboardReady);

			this.OnGlobalButtonClicked();
			this.UpdateReward();
		}

		/// <summary>
		/// Returns early when the view or any scroller content is missing. Otherwise it requests
		/// all three lists again each time the view is enabled, including Facebook without a login
		/// check, and then reselects the Global tab.
		/// </summary>
		public override void OnEnabled() {
			if(this.View == null || this.View.gameObject == null || this.View.GlobalScroller.content == null || this.View.CountryScroller.content == null || this.View.FacebookScroller.content == null) return;

			this.View.NoConnection.SetActive(false);
			this.View.GlobalLoading.SetActive(this.View.GlobalScroller.content.childCount == 0);
			this.View.CountryLoading.SetActive(this.View.CountryScroller.content.childCount == 0);
			this.View.FacebookLoading.SetActive(this.View.FacebookScroller.content.childCount == 0);

			this.LeaderboardService.GetGlobal()
				.Then(this.OnGlobalLeaderboard)
				.Fail(this.OnGlobalLeaderboardFailed);
			this.LeaderboardService.GetCountry()
				.Then(this.OnCountryLeaderboard)
				.Fail(this.OnCountryLeaderboardFailed);
			this.LeaderboardService.GetFacebook()
				.Then(this.OnFacebookLeaderboard)
				.Fail(this.OnFacebookLeaderboardFailed);
			this.OnGlobalButtonClicked();
		}

		/// <summary>
		/// The diamond shows only when there is no persisted "FacebookReward" key and the user is
		/// not logged in to Facebook. The amount comes from remote config and falls back to 50 on
		/// an exception or a non-positive value: a remote value of 75 shows "+75", while 0 shows
		/// "+50".
		/// </summary>
		public void UpdateReward() {
			var hasReward = this.PersistenceService.HasKey("FacebookReward");
			hasReward = hasReward || FB.IsLoggedIn;
			var rewardAmount = 50;
			try {
				rewardAmount = FirebaseRemoteConfigHelper.IntValue(FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.Facebook.LoginReward));
			}
			catch(System.Exception e) {
				rewardAmount = 50;
			}
			if (rewardAmount <= 0) rewardAmount = 50;
			this.View.FacebookRewardText.text = "+" + rewardAmount;
			this.View.FacebookDiamond.gameObject.SetActive(!hasReward);
		}

		/// <summary>
		/// Texts are looked up through the localization service rather than from the passed
		/// language, and the reward label is refreshed with them.
		/// </summary>
		private void OnLanguageChanged(SystemLanguage language) {
			this.View.TitleText.text = LocalizationService._("LEADERBOARDS");
			this.View.GlobalButtonText.text = LocalizationService._("GLOBAL");
			this.View.CountryButtonText.text = LocalizationService._("COUNTRY");
			this.View.FacebookButtonText.text = LocalizationService._("FACEBOOK");
			this.UpdateReward();
		}

		/// <summary>
		/// Restarts the no-connection timer, grows this button to 75 high while the others shrink
		/// to 55 over 0.1 s, shows only the global list, darkens its button, and requests the list
		/// again even if rows already exist.
		/// </summary>
		private void OnGlobalButtonClicked() {
			this.StartTimer();

			this.View.GlobalButton.GetComponent<LayoutElement>().DOPreferredSize(new Vector2(225f, 75f), 0.1f);
			this.View.CountryButton.GetComponent<LayoutElement>().DOPreferredSize(new Vector2(225f, 55f), 0.1f);
			this.View.FacebookButton.GetComponent<LayoutElement>().DOPreferredSize(new Vector2(225f, 55f), 0.1f);

			this.View.GlobalScroller.gameObject.SetActive(true);
			this.View.CountryScroller.gameObject.SetActive(false);
			this.View.FacebookScroller.gameObject.SetActive(false);

			this.View.GlobalButton.targetGraphic.color = (this.View.GlobalColor - new Color(0.1f, 0.1f, 0.1f, 0f));
			this.View.CountryButton.targetGraphic.color = this.View.CountryColor;
			this.View.FacebookButton.targetGraphic.color = this.View.FacebookColor;

			this.View.GlobalLoading.SetActive(this.View.GlobalScroller.content.childCount == 0);

			this.LeaderboardService.GetGlobal()
				.Then(this.OnGlobalLeaderboard)
				.Fail(this.OnGlobalLeaderboardFailed);
			this.UpdateReward();
		}
		private void OnCountryButtonClicked() {
			this.StartTimer();

			this.View.GlobalButton.GetComponent<LayoutElement>().DOPreferredSize(new Vector2(225f, 55f), 0.1f);
			this.View.CountryButton.GetComponent<LayoutElement>().DOPreferredSize(new Vector2(225f, 75f), 0.1f);
			this.View.FacebookButton.GetComponent<LayoutElement>().DOPreferredSize(new Vector2(225f, 55f), 0.1f);

			this.View.GlobalScroller.gameObject.SetActive(false);
			this.View.CountryScroller.gameObject.SetActive(true);
			this.View.FacebookScroller.gameObject.SetActive(false);

			this.View.GlobalButton.targetGraphic.color = this.View.GlobalColor;
			// Country is darkened by 0.2 where the other tabs use 0.1, so a white base (1,1,1,1)
			// becomes (0.8,0.8,0.8,1).
			this.View.CountryButton.targetGraphic.color = (this.View.CountryColor - new Color(0.2f, 0.2f, 0.2f, 0f));
			this.View.FacebookButton.targetGraphic.color = this.View.FacebookColor;

			this.View.CountryLoading.SetActive(this.View.CountryScroller.content.childCount == 0);

			this.LeaderboardService.GetCountry()
				.Then(this.OnCountryLeaderboard)
				.Fail(this.OnCountryLeaderboardFailed);
			this.UpdateReward();
		}
		/// <summary>
		/// This tab does not start the no-connection timer. When the user is not logged in, it
		/// dispatches the login signal and returns before the loading check or the request, leaving
		/// the Facebook list shown with whatever rows it already had.
		/// </summary>
		private void OnFacebookButtonClicked() {
			this.UpdateReward();
			this.View.GlobalButton.GetComponent<LayoutElement>().DOPreferredSize(new Vector2(225f, 55f), 0.1f);
			this.View.CountryButton.GetComponent<LayoutElement>().DOPreferredSize(new Vector2(225f, 55f), 0.1f);

			this.View.FacebookButton.GetComponent<LayoutElement>().DOPreferredSize(new Vector2(225f, 75f), 0.1f);

			this.View.GlobalScroller.gameObject.SetActive(false);
			this.View.CountryScroller.gameObject.SetActive(false);
			this.View.FacebookScroller.gameObject.SetActive(true);

			this.View.GlobalButton.targetGraphic.color = this.View.GlobalColor;
			this.View.CountryButton.targetGraphic.color = this.View.CountryColor;
			this.View.FacebookButton.targetGraphic.color = (this.View.FacebookColor - new Color(0.1f, 0.1f, 0.1f, 0f));

			if(!FB.IsLoggedIn) {
				this.FacebookLogin.Dispatch();
				return;
			}

			this.View.FacebookLoading.SetActive(this.View.FacebookScroller.content.childCount == 0);

			this.LeaderboardService.GetFacebook()
				.Then(this.OnFacebookLeaderboard)
				.Fail(this.OnFacebookLeaderboardFailed);
			this.UpdateReward();
		}

		/// <summary>
		/// Hides the no-connection panel and replaces any pending timer with a new 120-second one.
		/// </summary>
		private void StartTimer() {
			this.View.NoConnection.SetActive(false);
			this.StopTimer();
			this._timer = DOVirtual.DelayedCall(120.0f, this.NoConnection);
		}

		private void StopTimer() {
			if(this._timer == null) {
				return;
			}
			this._timer.Kill();
			this._timer = null;
		}

		/// <summary>
		/// Puts every tab back to its unselected size and color, hides all lists and loading
		/// indicators, and shows the panel. The guard covers a timer callback that arrives after
		/// the view is destroyed.
		/// </summary>
		private void NoConnection() {
			if(this.View == null || this.View.gameObject == null) return;
			this.StopTimer();
			this.View.GlobalLoading.SetActive(false);
			this.View.CountryLoading.SetActive(false);
			this.View.FacebookLoading.SetActive(false);
			this.View.GlobalButton.GetComponent<LayoutElement>().DOPreferredSize(new Vector2(225f, 55f), 0.1f);
			this.View.CountryButton.GetComponent<LayoutElement>().DOPreferredSize(new Vector2(225f, 55f), 0.1f);
			this.View.FacebookButton.GetComponent<LayoutElement>().DOPreferredSize(new Vector2(225f, 55f), 0.1f);
			this.View.GlobalScroller.gameObject.SetActive(false);
			this.View.CountryScroller.gameObject.SetActive(false);
			this.View.FacebookScroller.gameObject.SetActive(false);

			this.View.GlobalButton.targetGraphic.color = this.View.GlobalColor;
			this.View.CountryButton.targetGraphic.color = this.View.CountryColor;
			this.View.FacebookButton.targetGraphic.color = this.View.FacebookColor;

			this.View.NoConnection.SetActive(true);
		}

		/// <summary>
		/// Handles both the signal and the promise results. A null or empty list counts as no
		/// connection. Otherwise it stops the timer, clears the tab's loading indicator, and
		/// rebuilds that tab's rows from scratch.
		/// </summary>
		private void OnLeaderboardReady(LeaderboardType type, LeaderboardEntryVO[] list) {
			if(this.View == null || this.View.gameObject == null) return;

			if(list == null || list.Length == 0) {
				this.NoConnection();
				return;
			}

			this.StopTimer();
			this.View.NoConnection.SetActive(false);

			ScrollRect scroller = null;
			switch(type) {
				case LeaderboardType.Global:
					scroller = this.View.GlobalScroller;
					this.View.GlobalLoading.SetActive(false);
					break;
				case LeaderboardType.Country:
					scroller = this.View.CountryScroller;
					this.View.CountryLoading.SetActive(false);
					break;
				case LeaderboardType.Facebook:
					scroller = this.View.FacebookScroller;
					this.View.FacebookLoading.SetActive(false);
					break;
			}

			// An unknown type leaves scroller null, so nothing is rebuilt, although the timer was
			// already stopped above.
			if(scroller == null || scroller.content == null) return;

			// Runs backward because removing a child shifts later indices. DestroyImmediate
			// empties the content at once, so only the rows built below remain as children.
			for(var i = scroller.content.childCount - 1; i >= 0; i--) {
				Object.DestroyImmediate(scroller.content.GetChild(i).gameObject);
			}

			// The Facebook list always starts with an invite row, built as a VO that has only
			// IsInvite set.
			if(type == LeaderboardType.Facebook) {
				var inviteObject = Object.Instantiate(this.View.ItemPrefab);
				inviteObject.GetComponent<RectTransform>().SetParent(scroller.content, false);
				var inviteComponent = inviteObject.GetComponent<LeaderboardViews.LeaderboardItemView>();
				inviteComponent.OrderContainer.color = this.View.FacebookColor;
				inviteComponent.VO = new LeaderboardEntryVO {
					IsInvite = true
				};
				inviteComponent.UpdatedSignal.Dispatch();
			}

			// With previousOrder at 0, a first entry ranked 1 gets no separator, while a first
			// entry ranked 5 gets one above it.
			var previousOrder = 0;
			var color = this.View.GlobalColor;
			RectTransform minecontainer = this.View.GlobalMineContainer;

			switch(type) {
				case LeaderboardType.Country:
					color = this.View.CountryColor;
					minecontainer = this.View.CountryMineContainer;
					break;
				case LeaderboardType.Facebook:
					color = this.View.FacebookColor;
					minecontainer = this.View.FacebookMineContainer;
					break;
			}

			minecontainer.gameObject.SetActive(false);
			// Stops at index 1, so child 0 of the pinned container is kept and only copies from
			// earlier builds are removed. The container stays hidden unless a qualifying row is
			// found.
			for(var i = minecontainer.childCount - 1; i >= 1; i--) {
				Object.DestroyImmediate(minecontainer.GetChild(i).gameObject);
			}

			for(var i = 0; i < list.Length; i++) {
				// A jump of more than one rank adds a separator row, which is the same prefab with
				// a null VO. For ranks 1, 2, 3, 57 a separator goes between 3 and 57.
				if(list[i].OrderInt - previousOrder > 1) {
					var seperator = Object.Instantiate(this.View.ItemPrefab);
					seperator.GetComponent<RectTransform>().SetParent(scroller.content, false);
					seperator.GetComponent<LeaderboardViews.LeaderboardItemView>().VO = null;
					seperator.GetComponent<LeaderboardViews.LeaderboardItemView>().UpdatedSignal.Dispatch();
				}
				previousOrder = list[i].OrderInt;

				var itemObj = Object.Instantiate(this.View.ItemPrefab);
				itemObj.GetComponent<RectTransform>().SetParent(scroller.content, false);
				var itemView = itemObj.GetComponent<LeaderboardViews.LeaderboardItemView>();
				itemView.OrderContainer.color = color;
				itemView.VO = list[i];
				// Only the global list shows each entry's country.
				itemView.ShowCountry = type == LeaderboardType.Global;
				itemView.UpdatedSignal.Dispatch();

				// The player's own row is cloned into the pinned container only when it ranks 4th
				// or lower. Ranks 1 to 3 are not pinned, and the clone gets its own UpdatedSignal
				// dispatch.
				if(itemView.VO.IsMine && itemView.VO.OrderInt >= 4) {
					var itemMineObj = Object.Instantiate(itemObj);
					itemMineObj.GetComponent<RectTransform>().SetParent(minecontainer, false);
					itemMineObj.GetComponent<LeaderboardViews.LeaderboardItemView>().UpdatedSignal.Dispatch();
					minecontainer.gameObject.SetActive(true);
				}
			}
			this.UpdateReward();
		}

		/// <summary>
		/// Success handlers check that the mediator and view still exist before routing the list,
		/// since a reply can arrive after the screen is gone.
		/// </summary>
		private void OnGlobalLeaderboard(LeaderboardEntryVO[] list) {
			if(this.gameObject == null || this.View == null || this.View.gameObject == null) return;
			this.OnLeaderboardReady(LeaderboardType.Global, list);
		}
		private void OnCountryLeaderboard(LeaderboardEntryVO[] list) {
			if(this.gameObject == null || this.View == null || this.View.gameObject == null) return;
			this.OnLeaderboardReady(LeaderboardType.Country, list);
		}
		private void OnFacebookLeaderboard(LeaderboardEntryVO[] list) {
			if(this.gameObject == null || this.View == null || this.View.gameObject == null) return;
			this.OnLeaderboardReady(LeaderboardType.Facebook, list);
		}

		/// <summary>
		/// Failure handlers clear that tab's rows so no stale list remains, then show the
		/// no-connection state, which also stops the timer.
		/// </summary>
		private void OnGlobalLeaderboardFailed(System.Exception e) {
			if(this.gameObject == null || this.View == null || this.View.gameObject == null) return;
			for(var i = this.View.GlobalScroller.content.childCount - 1; i >= 0; i--) {
				Object.DestroyImmediate(this.View.GlobalScroller.content.GetChild(i).gameObject);
			}
			this.NoConnection();
		}
		private void OnCountryLeaderboardFailed(System.Exception e) {
			if(this.gameObject == null || this.View == null || this.View.gameObject == null) return;
			for(var i = this.View.CountryScroller.content.childCount - 1; i >= 0; i--) {
				Object.DestroyImmediate(this.View.CountryScroller.content.GetChild(i).gameObject);
			}
			this.NoConnection();
		}
		private void OnFacebookLeaderboardFailed(System.Exception e) {
			if(this.gameObject == null || this.View == null || this.View.gameObject == null) return;
			for(var i = this.View.FacebookScroller.content.childCount - 1; i >= 0; i--) {
				Object.DestroyImmediate(this.View.FacebookScroller.content.GetChild(i).gameObject);
			}
			this.NoConnection();
		}

		/// <summary>
		/// Unsubscribes from the signals and kills the pending timer so NoConnection does not fire
		/// after removal.
		/// </summary>
		public override void OnRemove() {
			LanguageChanged.RemoveListener(OnLanguageChanged);
			this.FacebookRewardGived.RemoveListener(this.UpdateReward);

			this.LeaderboardReady.RemoveListener(this.OnLeaderboardReady);
			this.StopTimer();
		}
	}
}
