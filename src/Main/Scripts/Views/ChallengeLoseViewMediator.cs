/*
 * Fills the challenge-lose panel, which shows the entry that passed the player and the player's
 * own entry. The data comes from a leaderboard VO or, when that is null, a notification
 * dictionary. OnRegister picks the source, sets the texts, starts a bobbing arrow tween and starts
 * up to two photo downloads: slot 0 for the winner and slot 1 for the loser. Both names are kept
 * in fields so OnLanguageChanged can rebuild the localized texts on every language change.
 * OnRemove stops pending downloads, disposes their requests, destroys downloaded textures, removes
 * the language listener and dispatches the view's OnDestroyed signal.
 */
using Assets.Core.AnalyticsService.Services.Interfaces;
using Assets.Core.AudioService.Signals;
using Assets.Core.LocalizationService.Services.Interfaces;
using Assets.Core.LocalizationService.Signals;
using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Services.VOs;
using Assets.Main.Scripts.Signals;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using DG.Tweening;
using System.Collections;
using UnityEngine;

namespace Assets.Main.Scripts.Views
{
    class ChallengeLoseViewMediator : Mediator
    {
        /// <summary>
        /// Set only in OnRegister and read by OnLanguageChanged, so both stay null when the view
        /// has neither Vo nor NotificationData.
        /// </summary>
        private string _winnerName;
        private string _loserName;
        /// <summary>
        /// Running photo routines by slot (0 winner, 1 loser). A slot is null when no download was
        /// started or once LoadPhoto has finished, which tells OnRemove what still needs stopping.
        /// </summary>
        private Coroutine[] _loadRoutine = new Coroutine[2];
        // Per slot, the request, disposed once read or when OnRemove stops its routine, and the
        // texture it gave, destroyed in OnRemove.
        private WWW[] _requests = new WWW[2];
        private Texture[] _textures = new Texture[2];

        [Inject] public ChallengeLoseView View { get; set; }
        [Inject] public IViewManagerService ViewManagerService { get; set; }

        [Inject] public ILocalizationService LocalizationService { get; set; }
        [Inject] public LanguageChangedSignal LanguageChanged { get; set; }
        [Inject] public PlayAudioSignal PlayAudio { get; set; }
        [Inject] public IAnalyticsService AnalyticsService { get; set; }

        [Inject] public IApplicationModel ApplicationModel { get; set; }
        [Inject] public CreateGameSignal CreateGame { get; set; }
        [Inject] public IBreadcrumbsService BreadcrumbsService { get; set; }

        public override void OnRegister()
        {
            // Paired with the Pop in OnRemove.
            BreadcrumbsService.Add(View, false);

            // Vo takes precedence, and NotificationData is read only when Vo is null.
            if (View.Vo != null)
            {
                // The winner is the last entry of Before, so Before must hold at least one entry
                // or the Count - 1 index is out of range.
                LeaderboardEntryVO winnerVo = View.Vo.Before[View.Vo.Before.Count - 1];
                LeaderboardEntryVO loserVo = View.Vo.MeNew;

                _winnerName = winnerVo.Name;
                _loserName = loserVo.Name;

                View.WinnerScoreText.text = winnerVo.Score.ToString();
                View.WinnerFirstLettersText.text = winnerVo.FirstLetters;
                View.WinnerOrderText.text = winnerVo.Order.ToString();
                // Pictures stay hidden until LoadPhoto gets a texture, so a missing URL or a
                // failed download leaves them hidden.
                View.WinnerPicture.gameObject.SetActive(false);
                // Moves the arrow 10 units down over 0.3 seconds and back again, repeating without
                // end (-1 loops, yoyo).
                View.WinnerArrow.DOAnchorPos(View.WinnerArrow.anchoredPosition + new Vector2(0, -10), 0.3f).SetLoops(-1, LoopType.Yoyo);

                View.LoserNameText.text = loserVo.Name;
                View.LoserScoreText.text = loserVo.Score.ToString();
                View.LoserFirstLettersText.text = loserVo.FirstLetters;
                View.LoserOrderText.text = loserVo.Order.ToString();
                View.LoserPicture.gameObject.SetActive(false);

                if (!string.IsNullOrEmpty(winnerVo.PhotoUrl))
                {
                    _loadRoutine[0] = StartCoroutine(LoadPhoto(0, winnerVo.PhotoUrl, View.WinnerPicture));
                }

                if (!string.IsNullOrEmpty(loserVo.PhotoUrl))
                {
                    _loadRoutine[1] = StartCoroutine(LoadPhoto(1, loserVo.PhotoUrl, View.LoserPicture));
                }
            }
            else if (View.NotificationData != null)
            {
                // The other_ keys describe the winner and the unprefixed keys the player,
                // mirroring the Vo branch.
                _winnerName = View.NotificationData["other_name"].ToString();
                _loserName = View.NotificationData["name"].ToString();

                View.WinnerScoreText.text = View.NotificationData["other_score"].ToString();
                View.WinnerFirstLettersText.text = View.NotificationData["other_firstletters"].ToString();
                View.WinnerOrderText.text = View.NotificationData["other_order"].ToString();
                View.WinnerPicture.gameObject.SetActive(false);
                View.WinnerArrow.DOAnchorPos(View.WinnerArrow.anchoredPosition + new Vector2(0, -10), 0.3f).SetLoops(-1, LoopType.Yoyo);

                View.LoserNameText.text = View.NotificationData["name"].ToString();
                View.LoserScoreText.text = View.NotificationData["score"].ToString();
                View.LoserFirstLettersText.text = View.NotificationData["firstletters"].ToString();
                View.LoserOrderText.text = View.NotificationData["order"].ToString();
                View.LoserPicture.gameObject.SetActive(false);

                if (!string.IsNullOrEmpty(View.NotificationData["other_photo"].ToString()))
                {
                    _loadRoutine[0] = StartCoroutine(LoadPhoto(0, View.NotificationData["other_photo"].ToString(), View.WinnerPicture));
                }

                if (!string.IsNullOrEmpty(View.NotificationData["photo"].ToString()))
                {
                    _loadRoutine[1] = StartCoroutine(LoadPhoto(1, View.NotificationData["photo"].ToString(), View.LoserPicture));
                }
            }

            LanguageChanged.AddListener(OnLanguageChanged);
            // Called once directly so the texts appear in the current language without waiting for
            // a change.
            OnLanguageChanged(LocalizationService.GetCurrentLanguage());

            View.CloseButton.onClick.AddListener(OnCloseButtonClicked);
            View.PlayNowButton.onClick.AddListener(OnPlayButtonClicked);

            base.OnRegister();
        }

        private void OnCloseButtonClicked()
        {
            PlayAudio.Dispatch(Sounds.Instance.UiClick, 1f);
            ViewManagerService.Destroy(View);
        }

        private void OnPlayButtonClicked()
        {
            PlayAudio.Dispatch(Sounds.Instance.UiClick, 1f);
            ViewManagerService.Get<LoadingView>(true);
            View.PlayNowButton.interactable = false;
            AnalyticsService.Router.LogCustom("playNowClicked", new System.Collections.Generic.Dictionary<string, object> {
                { "gameIndex", ApplicationModel.GameCount },
                { "sessionIndex", ApplicationModel.SessionCount }
            });
            ViewManagerService.Destroy(View);
            CreateGame.Dispatch();
        }

        private void OnLanguageChanged(SystemLanguage language)
        {
            View.TitleText.text = LocalizationService._("NEWS");
            // The winner's name fills {0}, so the description shows that name followed by a line
            // break and the localized rest of the sentence.
            View.DescriptionText.text = LocalizationService._("{0}\npassed you!", _winnerName);
            View.PlayNowButtonText.text = LocalizationService._("PLAY NOW!");
            // Re-set on each language change even though the name itself is not localized.
            View.LoserNameText.text = _loserName;
        }

        private IEnumerator LoadPhoto(int index, string url, UnityEngine.UI.RawImage target)
        {
            // Waits one frame before the request is created.
            yield return null;

            // Kept per slot so OnRemove can dispose the request if it stops this routine while the
            // download is still waiting.
            WWW www = _requests[index] = new WWW(url);
            yield return www;

            // On any error the picture gets no texture, so it stays hidden below and the slot in
            // _textures holds null.
            target.texture = string.IsNullOrEmpty(www.error) ? www.texture : null;
            // Recorded so OnRemove destroys the downloaded texture along with the view.
            _textures[index] = target.texture;
            www.Dispose();

            target.gameObject.SetActive(target.texture != null);
            // Clearing the slot tells OnRemove that this request is already disposed.
            _loadRoutine[index] = null;
        }

        public override void OnRemove()
        {
            BreadcrumbsService.Pop(View);

            for (int i = 0; i < 2; i++)
            {
                if (_loadRoutine[i] != null)
                {
                    StopCoroutine(_loadRoutine[i]);
                    // Only a still-running routine has a live request, because finished routines
                    // disposed theirs in LoadPhoto.
                    if (_requests[i] != null) _requests[i].Dispose();
                    _loadRoutine[i] = null;
                }

                // Runs whether or not the routine finished, since a finished download leaves its
                // texture in _textures.
                if (_textures[i] != null) Destroy(_textures[i]);
            }

            LanguageChanged.RemoveListener(OnLanguageChanged);
            View.OnDestroyed.Dispatch();

            base.OnRemove();
        }
    }
}
