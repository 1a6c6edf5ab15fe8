/*
 * Runs the game over screen. On registration it localizes the labels, wires the home, restart and
 * share buttons, and counts the score and each stat up from zero. The button container stays
 * transparent until the score count finishes, then fades in. Home tears the game down and returns
 * to the main view, and restart logs the session and restarts the game. Share renders the main
 * camera to a texture, with the buttons swapped for a logo, and hands that texture to the share
 * service. OnRemove pops the breadcrumb and drops the language listener.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Core.AdService.Enums;
using Assets.Core.AdService.Interfaces;
using Assets.Core.AnalyticsService.Services.Interfaces;
using Assets.Core.AudioService.Signals;
using Assets.Core.LocalizationService.Services.Interfaces;
using Assets.Core.LocalizationService.Signals;
using Assets.Core.ShareService.Services.Interfaces;
using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Signals;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.Scripts.Views
{
    internal class GameOverViewMediator : Mediator
    {
        [Inject] public GameOverView View { get; set; }

        [Inject] public IViewManagerService ViewManagerService { get; set; }

        [Inject] public ILocalizationService LocalizationService { get; set; }

        [Inject] public IShareService ShareService { get; set; }

        [Inject] public LanguageChangedSignal LanguageChanged { get; set; }

        [Inject] public DestroyGameSignal DestroyGame { get; set; }

        [Inject] public RestartGameSignal RestartGame { get; set; }

        [Inject] public IApplicationModel ApplicationModel { get; set; }

        [Inject] public IIngameModel IngameModel { get; set; }

        [Inject] public IIngameStatsModel IngameStatsModel { get; set; }

        [Inject] public IAdService AdService { get; set; }

        [Inject] public PlayAudioSignal PlayAudio { get; set; }

        [Inject] public IAnalyticsService AnalyticsService { get; set; }

        [Inject] public IBreadcrumbsService BreadcrumbsService { get; set; }

        public override void OnRegister()
        {
            BreadcrumbsService.Add(View, false);

            LanguageChanged.AddListener(OnLanguageChanged);
            OnLanguageChanged(LocalizationService.GetCurrentLanguage());

            View.HomeButton.onClick.AddListener(OnHomeButtonClicked);
            View.RestartButton.onClick.AddListener(OnRestartButtonClicked);
            View.ShareButton.onClick.AddListener(OnShareButtonClicked);

            // Alpha is zeroed before the container is activated, so the buttons never flash on
            // screen before the score count ends.
            View.ButtonContainer.GetComponent<CanvasGroup>().alpha = 0;
            View.ButtonContainer.SetActive(true);

            View.ShareLogo.SetActive(false);

            // Only the score tween gets a completion step. The stat counts start in the same frame
            // with the same one-second default, so they all finish together.
            DisplayAnimatedCount(View.ScoreText, IngameModel.Score)
                .OnComplete(
                    () =>
                    {
                        View.ButtonContainer.GetComponent<CanvasGroup>().DOFade(1, 0.2f);
                        AdService.Hide(AdType.Banner);
                    });

            DisplayAnimatedCount(View.MatchStoneText, IngameStatsModel.DestroyedTileCount);
            DisplayAnimatedCount(View.LuckyNumberText, IngameStatsModel.LuckyNumberLevel);
            DisplayAnimatedCount(View.JokerStoneText, IngameStatsModel.GeneratedJokerCount);
            DisplayAnimatedCount(View.IceStoneText, IngameStatsModel.UnfreezedTileCount);
            DisplayAnimatedCount(View.BestScoreText, ApplicationModel.HighScore);

            PlayAudio.Dispatch(Sounds.Instance.GameOver);
            AdService.Hide(AdType.Banner);
        }

        private Tweener DisplayAnimatedCount(TextMeshProUGUI target, int value, int duration = 1)
        {
            // Shows 0 at once, so the label is never blank or stale before the tween's first
            // update.
            target.text = "0";
            // Tweens a float from 0 to value over duration seconds and writes its ceiling, so any
            // fractional progress rounds up. For value 50, a tween value of 0.3 shows 1 and 49.2
            // shows 50, and the label ends on 50. The tweener is returned so callers can chain
            // OnComplete.
            return DOVirtual
                .Float(0, value, duration, (val) => { target.text = Mathf.CeilToInt(val).ToString(); });
        }

        private void OnLanguageChanged(SystemLanguage language)
        {
            View.ScoreLabelText.text = LocalizationService._("Score");
            View.MatchStoneLabelText.text = LocalizationService._("MATCH\nSTONE");
            View.LuckyNumberLabelText.text = LocalizationService._("LUCKY\nNumber");
            View.JokerStoneLabelText.text = LocalizationService._("JOKER\nSTONE");
            View.IceStoneLabelText.text = LocalizationService._("ICE\nSTONE");
            View.BestScoreLabelText.text = LocalizationService._("BEST\nSCORE");

            View.ShareButtonText.text = LocalizationService._("Share");
        }

        private void OnHomeButtonClicked()
        {
            PlayAudio.Dispatch(Sounds.Instance.UiClick);

            // Game teardown is signalled before this view is destroyed and the main view is
            // requested.
            DestroyGame.Dispatch();
            ViewManagerService.Destroy<GameOverView>();
            ViewManagerService.Get<MainView>();
        }

        private void OnRestartButtonClicked()
        {
            // The session's level, score, duration and counters are logged ahead of the
            // RestartGame dispatch.
            AnalyticsService.Router.LogCustom("gameOverRestartClicked", new Dictionary<string, object>
            {
                {"reachedMaxLevel", ApplicationModel.MaxLevel},
                {"level", IngameModel.Level},
                {"score", IngameModel.Score},
                {"duration", IngameStatsModel.TotalSessionDuration},
                {"sessionIndex", ApplicationModel.SessionCount},
                {"tiles", IngameStatsModel.DestroyedTileCount},
                {"joker", IngameStatsModel.GeneratedJokerCount},
                {"gameIndex", ApplicationModel.GameCount}
            });

            PlayAudio.Dispatch(Sounds.Instance.UiClick);

            RestartGame.Dispatch(false);
            ViewManagerService.Destroy<GameOverView>();
        }

        private void OnShareButtonClicked()
        {
            PlayAudio.Dispatch(Sounds.Instance.UiClick);

            AnalyticsService.Router.LogShare("native", "gameover", "gameover", "gameover");

            // Runs as a coroutine because the capture has to wait for frames in which the hidden
            // buttons and the shown logo are drawn.
            StartCoroutine(Share());
        }

        private IEnumerator Share()
        {
            // Waits one frame before changing the layout, then waits for the end of the next frame
            // so the swap to the logo is rendered before the capture.
            yield return null;

            View.ButtonContainer.SetActive(false);
            View.ShareLogo.SetActive(true);

            yield return new WaitForEndOfFrame();

            // Render texture the size of the screen, with a 24-bit depth buffer; the main camera
            // renders into it once.
            var rt = new RenderTexture(Screen.width, Screen.height, 24);
            var color = View.GetComponent<Image>().color;
            // The view's background Image is painted black only for the capture and restored
            // afterwards.
            View.GetComponent<Image>().color = Color.black;
            Camera.main.targetTexture = rt;
            Camera.main.Render();
            RenderTexture.active = rt;
            // ReadPixels copies from RenderTexture.active, so rt must be active first. The texture
            // is RGB24 without mipmaps, and it is handed to ShareService rather than destroyed
            // here.
            var texture = new Texture2D(rt.width, rt.height, TextureFormat.RGB24, false);
            texture.ReadPixels(new Rect(0, 0, texture.width, texture.height), 0, 0);
            // Reset the active texture and the camera target so later frames draw to the screen
            // again, and free the render texture, which each share makes anew.
            RenderTexture.active = null;
            Camera.main.targetTexture = null;
            Destroy(rt);
            View.GetComponent<Image>().color = color;

            // Buttons and logo are restored before the share call, so the screen looks normal
            // again while sharing.
            View.ButtonContainer.SetActive(true);
            View.ShareLogo.SetActive(false);

            ShareService.Share(LocalizationService._("Can you beat my score at #SuperRummy"),
                texture,
                "https://share.example/app",
                LocalizationService._("Beat My Score!"));
        }

        public override void OnRemove()
        {
            BreadcrumbsService.Pop(View);

            LanguageChanged.RemoveListener(OnLanguageChanged);
        }
    }
}
