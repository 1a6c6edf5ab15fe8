/*
 * Drives the in-game shop as a two-tab switch between trash and move contents. On registration it
 * localizes the tab labels and relocalizes them on every language change. It then wires the close
 * and tab buttons, opens the tab chosen by StartWithTrashTab and adds the view to breadcrumbs.
 * Each tab handler recolours both buttons and toggles both contents, so exactly one tab is shown.
 * OnRemove unsubscribes, pops breadcrumbs and dispatches OnDestroyed.
 */
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.Core.AudioService.Signals;
using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.Core.LocalizationService.Signals;
using Assets.Core.LocalizationService.Services.Interfaces;
using UnityEngine.UI;

namespace Assets.Main.Scripts.Views
{
    internal class IngameShopViewMediator : Mediator
    {
        [Inject]
        public IngameShopView View { get; set; }

        [Inject]
        public IViewManagerService ViewManagerService { get; set; }

        [Inject]
        public PlayAudioSignal PlayAudio { get; set; }

        [Inject]
        public IBreadcrumbsService BreadcrumbsService { get; set; }

        [Inject]
        public ILocalizationService LocalizationService { get; set; }

        [Inject]
        public LanguageChangedSignal LanguageChanged { get; set; }

        /// <summary>
        /// Starts false, so the first tab selection made during OnRegister is silent and every
        /// later tab click plays the UI click sound.
        /// </summary>
        private bool _playAudios;

        public override void OnRegister()
        {
            LanguageChanged.AddListener(OnLanguageChanged);
            OnLanguageChanged(LocalizationService.GetCurrentLanguage());

            View.CloseButton.onClick.AddListener(OnCloseButtonClicked);

            View.TabTrashButton.onClick.AddListener(OnTrashButtonClicked);
            View.TabMoveButton.onClick.AddListener(OnMoveButtonClicked);

            // Called directly rather than through a click, and because _playAudios is still false
            // this opening selection plays no sound.
            if (View.StartWithTrashTab)
                OnTrashButtonClicked();
            else
                OnMoveButtonClicked();

            BreadcrumbsService.Add(View, false);
        }

        private void OnLanguageChanged(UnityEngine.SystemLanguage language)
        {
            View.TabTrashButtonText.text = LocalizationService._("Trash Shop");
            View.TabMoveButtonText.text = LocalizationService._("Move Shop");
        }

        private void OnCloseButtonClicked()
        {
            PlayAudio.Dispatch(Sounds.Instance.UiClick, 1f);
            ViewManagerService.Destroy(View);
        }

        private void OnTrashButtonClicked()
        {
            if (_playAudios)
                PlayAudio.Dispatch(Sounds.Instance.UiClick, 1f);

            _playAudios = true;

            View.TabTrashButtonText.color = View.TabTextActiveColor;
            View.TabTrashButton.GetComponent<Image>().color = View.TabActiveColor;

            View.TabMoveButtonText.color = View.TabTextDeactiveColor;
            // The other tab always gets the inactive colours, so pressing the tab that is already
            // active just reapplies the same state.
            View.TabMoveButton.GetComponent<Image>().color = View.TabDeactiveColor;

            View.TabTrash.SetActive(true);
            View.TabMove.SetActive(false);
        }

        private void OnMoveButtonClicked()
        {
            if (_playAudios)
                PlayAudio.Dispatch(Sounds.Instance.UiClick, 1f);

            _playAudios = true;

            View.TabTrashButtonText.color = View.TabTextDeactiveColor;
            View.TabTrashButton.GetComponent<Image>().color = View.TabDeactiveColor;

            View.TabMoveButtonText.color = View.TabTextActiveColor;
            View.TabMoveButton.GetComponent<Image>().color = View.TabActiveColor;

            View.TabTrash.SetActive(false);
            View.TabMove.SetActive(true);
        }


        public override void OnRemove()
        {
            LanguageChanged.RemoveListener(OnLanguageChanged);
            BreadcrumbsService.Pop(View);
            // Dispatched last, after the language listener and the breadcrumb entry are removed.
            View.OnDestroyed.Dispatch();
        }
    }
}
