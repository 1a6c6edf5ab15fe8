/*
 * Shows a help panel for one tile or feature type, filling its title, body text and an example
 * animation from the view's Type. OnRegister pushes the view onto the breadcrumbs, hides the
 * tutorial hand and renders once in the current language. Each later language change re-renders
 * through UpdateView, which replaces the spawned animation copy. The close button plays a click
 * and asks the view manager to destroy the view. OnRemove undoes the registration steps: it pops
 * the breadcrumb, shows the tutorial hand again and drops the language listener.
 */
using Assets.Core.LocalizationService.Services.Interfaces;
using Assets.Core.LocalizationService.Signals;
using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.Main.Scripts.Signals;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using DG.Tweening;
using TMPro;
using UnityEngine;
using Assets.Core.AudioService.Signals;
using Assets.Main.Scripts.Enums;

namespace Assets.Main.Scripts.Views
{
    internal class HowToViewMediator : Mediator
    {
        /// <summary>
        /// Copy of the animation prefab currently shown under the view's animation container, or
        /// null when none is spawned. UpdateView destroys it before spawning a new one, so repeated
        /// language changes never leave two copies.
        /// </summary>
        private GameObject _animInstance = null;
        [Inject]
        public HowToView View { set; get; }
        [Inject]
        public ILocalizationService LocalizationService { set; get; }
        [Inject]
        public LanguageChangedSignal LanguageChanged { set; get; }
        [Inject]
        public IViewManagerService ViewManagerService { set; get; }
        [Inject]
        public HideTutorialHandSignal HideTutorialHand { set; get; }
        [Inject]
        public PlayAudioSignal PlayAudio { set; get; }
        [Inject]
        public IBreadcrumbsService BreadcrumbsService { set; get; }
        public override void OnRegister()
        {
            BreadcrumbsService.Add(View, false);
            LanguageChanged.AddListener(OnLanguageChanged);
            // Called directly after subscribing so the panel is filled in the current language at
            // once, not only on the first language change.
            OnLanguageChanged(LocalizationService.GetCurrentLanguage());
            View.CloseButton.onClick.AddListener(OnCloseButtonClicked);
            // Passing true hides the tutorial hand while this panel is open; OnRemove dispatches
            // false to bring it back.
            HideTutorialHand.Dispatch(true);
        }

        private void OnLanguageChanged(SystemLanguage language)
        {
            UpdateView();
        }
        /// <summary>
        /// Rebuilds all localized content for View.Type. A Type with no matching case keeps the
        /// defaults: the localized "HOW TO DO" title, empty body text and no animation.
        /// </summary>
        private void UpdateView()
        {
            // Removes the previous animation copy first; without this, each re-render would add
            // another instance to the container.
            if (_animInstance != null)
            {
                Object.Destroy(_animInstance);
                _animInstance = null;
            }
            string title = LocalizationService._("HOW TO DO");
            string text = string.Empty;
            GameObject animGameObj = null;
            // Each case picks a title, body text and animation prefab. The numbered cases pass the
            // count as a format argument, so Match4Ordered looks up "{0} tiles in order" and fills
            // in 4, giving "4 tiles in order" when the translation keeps the placeholder.
            switch (View.Type)
            {
                case HowToType.Joker:
                    title = LocalizationService._("Joker");
                    text = LocalizationService._("It can be used as any tile.");
                    animGameObj = View.AnimJoker;
                    break;
                case HowToType.Move:
                    title = LocalizationService._("Move");
                    text = LocalizationService._("You can relocate as many times as the number of moves you have.");
                    animGameObj = View.AnimMove;
                    break;
                case HowToType.Match2:
                    title = LocalizationService._("Double");
                    text = LocalizationService._("You can match same 2 tiles.");
                    animGameObj = View.AnimMatch2;
                    break;
                case HowToType.Match3Ordered:
                    title = LocalizationService._("{0} tiles in order", 3);
                    text = LocalizationService._("You can match {0} tiles in order.", 3);
                    animGameObj = View.AnimMatch3Ordered;
                    break;
                case HowToType.Match3Colored:
                    title = LocalizationService._("{0} of a kind", 3);
                    text = LocalizationService._("You can match {0} of a kind.", 3);
                    animGameObj = View.AnimMatch3Colored;
                    break;
                case HowToType.Match4Ordered:
                    title = LocalizationService._("{0} tiles in order", 4);
                    text = LocalizationService._("You can match {0} tiles in order.", 4);
                    animGameObj = View.AnimMatch4Ordered;
                    break;
                case HowToType.Match4Colored:
                    title = LocalizationService._("{0} of a kind", 4);
                    text = LocalizationService._("You can match {0} of a kind.", 4);
                    animGameObj = View.AnimMatch4Colored;
                    break;
                case HowToType.Match5Ordered:
                    title = LocalizationService._("{0} tiles in order", 5);
                    text = LocalizationService._("You can match {0} tiles in order.", 5);
                    animGameObj = View.AnimMatch5Ordered;
                    break;
                case HowToType.Match5Colored:
                    title = LocalizationService._("{0} of a kind", 5);
                    text = LocalizationService._("You can match {0} of a kind.", 5);
                    animGameObj = View.AnimMatch5Colored;
                    break;
                case HowToType.Match6:
                    title = LocalizationService._("{0} tiles", 6);
                    text = LocalizationService._("You can match {0} tiles.", 6);
                    animGameObj = View.AnimMatch6;
                    break;
                case HowToType.Match7:
                    title = LocalizationService._("{0} tiles", 7);
                    text = LocalizationService._("You can match {0} tiles.", 7);
                    animGameObj = View.AnimMatch7;
                    break;
                case HowToType.Match8:
                    title = LocalizationService._("{0} tiles", 8);
                    text = LocalizationService._("You can match {0} tiles.", 8);
                    animGameObj = View.AnimMatch8;
                    break;
                case HowToType.Match9:
                    title = LocalizationService._("{0} tiles", 9);
                    text = LocalizationService._("You can match {0} tiles.", 9);
                    animGameObj = View.AnimMatch9;
                    break;
                case HowToType.LastNumbers:
                    title = LocalizationService._("Last Digit");
                    text = LocalizationService._("You can match tiles with the same color and same last digit.");
                    animGameObj = View.AnimLastNumbers;
                    break;
                case HowToType.Boosters:
                    title = LocalizationService._("Boosters");
                    // The unlock cases put a localized "CONGRATULATIONS" line in a rich-text color
                    // tag, followed by a newline and the unlock message, so the body shows a
                    // colored heading above the message.
                    text = "<color=#FECE03>" + LocalizationService._("CONGRATULATIONS") + "</color>\n" + LocalizationService._("You have unlocked the Boosters!");
                    animGameObj = View.Boosters;
                    break;
                case HowToType.GreenTile:
                    title = LocalizationService._("New Tile");
                    text = "<color=#FECE03>" + LocalizationService._("CONGRATULATIONS") + "</color>\n" + LocalizationService._("You have unlocked the\nGreen Tile!");
                    animGameObj = View.GreenTile;
                    break;
                case HowToType.Concrete:
                    title = LocalizationService._("Concrete Tile");
                    text = "<color=#FECE03>" + LocalizationService._("CONGRATULATIONS") + "</color>\n" + LocalizationService._("You have unlocked the\nConcrete Tile!");
                    animGameObj = View.Concrete;
                    break;
            }
            View.TitleText.text = title;
            View.InfoText.text = text;
            // Instantiate copies the chosen prefab. Passing false to SetParent keeps the copy's
            // local position, rotation and scale relative to the container instead of preserving
            // its world placement.
            if (animGameObj != null)
            {
                _animInstance = Object.Instantiate(animGameObj);
                _animInstance.transform.SetParent(View.AnimationContainer, false);
            }
        }
        /// <summary>
        /// Plays the click sound before handing the view to the view manager to destroy.
        /// </summary>
        private void OnCloseButtonClicked()
        {
            PlayAudio.Dispatch(Sounds.Instance.UiClick);
            ViewManagerService.Destroy(View);
        }

        /// <summary>
        /// Signals View.OnDestroyed when the mediator is disabled; the rest of the cleanup waits
        /// for OnRemove.
        /// </summary>
        public override void OnDisabled()
        {
            View.OnDestroyed.Dispatch();
        }
        /// <summary>
        /// Reverses OnRegister: pops the breadcrumb, re-shows the tutorial hand by dispatching
        /// false, and unsubscribes from language changes so a destroyed view is not updated.
        /// </summary>
        public override void OnRemove()
        {
            BreadcrumbsService.Pop(View);
            HideTutorialHand.Dispatch(false);
            LanguageChanged.RemoveListener(OnLanguageChanged);
        }
    }
}
