/*
 * Shows the tutorial panel and caption for each tutorial step and sub-step raised by the tutorial
 * signals, pausing play while a panel slides in. After the caption lands and a short delay, it
 * listens to game-state changes and loops a pointing-hand animation over the service's current
 * hand targets while the game is Idle. _step/_subStep, _lastContainer, _introCall and
 * _handSequence are shared by every handler, and HideAll resets the display between steps. A
 * separate trash tutorial is shown on turn 2 until the trash is used once.
 */
using System.Collections.Generic;
using Assets.Core.LocalizationService.Services.Interfaces;
using Assets.Core.LocalizationService.Signals;
using Assets.Game.Scripts.Signals;
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Models.Signals;
using Assets.Game.Scripts.SuperRummyService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.Signals;
using Assets.Game.Scripts.SuperRummyService.VOs;
using Assets.Main.Scripts.Signals;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Game.Scripts.Views
{
    internal class TutorialViewMediator : Mediator
    {
        [Inject] public TutorialView View { get; set; }
        [Inject] public ILocalizationService LocalizationService { get; set; }
        [Inject] public LanguageChangedSignal LanguageChanged { get; set; }
        [Inject] public ITutorialService TutorialService { get; set; }
        [Inject] public IIngameStatsModel IngameStatsModel { get; set; }
        [Inject] public TutorialStartedSignal TutorialStarted { get; set; }
        [Inject] public TutorialStepChangedSignal TutorialStepChanged { get; set; }
        [Inject] public TutorialCompletedSignal TutorialCompleted { get; set; }
        [Inject] public TileDroppedToGridSignal TileDroppedToGrid { get; set; }
        [Inject] public GameStateChangedSignal GameStateChanged { get; set; }
        [Inject] public HideTutorialHandSignal HideTutorialHand { get; set; }
        [Inject] public PauseGameSignal PauseGame { get; set; }
        [Inject] public TrashUsedSignal TrashUsed { get; set; }
        [Inject] public IngameTurnChangedSignal IngameTurnChanged { get; set; }
        [Inject] public TutorialHighlightSignal TutorialHighlight { get; set; }
      
        /// <summary>
        /// Starts at -1 so the first step shown never matches the repeat check in ShowStep.
        /// </summary>
        private int _step = -1;
        private int _subStep;
        private Sequence _handSequence;
        /// <summary>
        /// Pending delayed call that starts the hand after a panel's intro; kept so HideAll can
        /// cancel it.
        /// </summary>
        private Tween _introCall;
        /// <summary>
        /// Non-null while a panel is up; only then do game-state changes start or stop the hand.
        /// </summary>
        private GameObject _lastContainer;
        /// <summary>
        /// Remembered so a hand sequence started later is activated hidden while the flag is set.
        /// </summary>
        private bool _handHidden;
      
        public override void OnRegister()
        {
            LanguageChanged.AddListener(OnLanguageChanged);
            // Fills the captions for the current language at once instead of waiting for the first
            // change.
            OnLanguageChanged(LocalizationService.GetCurrentLanguage());
            TutorialStarted.AddListener(OnTutorialStarted);
            TutorialStepChanged.AddListener(OnTutorialStepChanged);
            TutorialCompleted.AddListener(OnTutorialCompleted);
            TileDroppedToGrid.AddListener(OnTileDroppedToGrid);
            HideTutorialHand.AddListener(OnHideTutorialHand);
            // The trash listeners are only needed until the trash tutorial has been completed.
            if (!TutorialService.IsTrashCompleted)
            {
                TrashUsed.AddListener(OnTrashUsed);
                IngameTurnChanged.AddListener(OnIngameTurnChanged);
            }
            // Starts with every panel off; through HandAnimation(false) this also dispatches an
            // unpause.
            HideAll();
        }
      
        private void OnLanguageChanged(SystemLanguage language)
        {
            View.Step11Text.text = LocalizationService._("Line Up The Tiles With Same Colors");
            View.Step12Text.text = LocalizationService._("Line Up Tiles With Same Numbers in Different Colors");
            View.Step13Text.text = LocalizationService._("Line Up At Least 4 Tiles in a Row And Get The Joker Tile");
            View.Step21Text.text = LocalizationService._("Line Up At Least 5 Tiles in a Row And Get The Joker Tile And Diamonds!");
            View.Step31Text.text = LocalizationService._("You can send the tiles you want to trash.");
        }
      
        private void OnTutorialStarted(int step, int subStep)
        {
            ShowStep(step, subStep);
        }
      
        private void OnTutorialStepChanged(int step, int subStep)
        {
            ShowStep(step, subStep);
        }
      
        private void OnTutorialCompleted(int step, int subStep)
        {
            ShowStep(step, subStep, true);
        }
        
        private void ShowStep(int step, int subStep, bool completed = false)
        {
            // The game is paused before any early return, and each return path below dispatches a
            // resume.
            PauseGame.Dispatch(true);


            if (!(step == 2 && subStep == 0)) // Step 2, SubStep 0 always show
            {
                if (!TutorialService.IsStepForced())
                {
                    PauseGame.Dispatch(false);
                    Destroy(View.gameObject);
                    return;
                }
            }
                  
            // A repeat of the step already shown only resumes play and leaves the current display,
            // its panel and state listener untouched.
            if (step == _step && subStep == _subStep)
            {
                PauseGame.Dispatch(false);
                return;
            }

            // Clearing the container and removing the state listener stops a previous panel's hand
            // from being restarted by state changes before the new intro ends.
            _lastContainer = null;
            GameStateChanged.RemoveListener(OnGameStateChanged);
            _step = step;
            _subStep = subStep;
            // HideAll resumes play via HandAnimation(false), so Show pauses again before the
            // intro.
            HideAll();
            if (completed)
            {
                PauseGame.Dispatch(false);
                return;
            }
            GameObject container = null;
            RectTransform textContainer = null;
            
            // Only steps 0 and 1 map to panels: 0 has sub-steps 0–2 and 1 has sub-step 0; any
            // other pair hides everything and resumes play.
            switch (_step)
            {
                case 0:
                    switch (_subStep)
                    {
                        case 0:
                            container = View.Step11Container;
                            textContainer = View.Step11TextContainer;
                            break;
                        case 1:
                            container = View.Step12Container;
                            textContainer = View.Step12TextContainer;
                            break;
                        case 2:
                            container = View.Step13Container;
                            textContainer = View.Step13TextContainer;
                            break;
                        default:
                            HideAll();
                            PauseGame.Dispatch(false);
                            return;
                    }
                    break;
                case 1:
                    switch (_subStep)
                    {
                        case 0:
                            container = View.Step21Container;
                            textContainer = View.Step21TextContainer;
                            break;
                        default:
                            HideAll();
                            PauseGame.Dispatch(false);
                            return;
                    }
                    break;
                default:
                    HideAll();
                    PauseGame.Dispatch(false);
                    return;
            }
            if (container == null || textContainer == null)
            {
                HideAll();
                PauseGame.Dispatch(false);
                return;
            }
			Show(container, textContainer);
        }
        
        private void Show(GameObject container, RectTransform textContainer)
        {
            Debug.LogError("Show: " + container.name);
            // Pauses again because HideAll, which runs before Show in ShowStep, has just resumed
            // play.
            PauseGame.Dispatch(true);
            _lastContainer = container;
            container.SetActive(true);
            Image image = textContainer.GetComponent<Image>();
            Vector2 pos = textContainer.anchoredPosition;
            // The caption starts off its resting spot, at y -657 for step 0 sub-step 2 and 160
            // otherwise, and tweens back over 0.8 s; the choice reads the _step/_subStep fields,
            // which the trash panel's call does not set.
            textContainer.anchoredPosition = new Vector2(0, _step == 0 && _subStep == 2 ? -657 : 160);
            textContainer.DOAnchorPos(pos, 0.8f).OnComplete(() =>
            {
                if(image != null) image.DOFade(1, 0.3f);
                // After the 0.8 s slide and a further 0.8 s wait, play resumes and the hand
                // starts; the listener is removed before adding so it is never registered twice.
                _introCall = DOVirtual.DelayedCall(0.8f, () =>
                {
                    GameStateChanged.RemoveListener(OnGameStateChanged);
                    GameStateChanged.AddListener(OnGameStateChanged);
                    PauseGame.Dispatch(false);
                    HandAnimation(true, container);
                });
            });
            
            var highlights = TutorialService.GetCurrentHighlights();

            if (highlights != null && highlights.Length > 0)
            {
                TutorialHighlight.Dispatch(highlights);
            }
        }
        
        /// <summary>
        /// Any running loop is killed and the hand parked off-screen first; with status false it
        /// only resumes play, otherwise it builds a new endless loop over the current targets.
        /// </summary>
        private void HandAnimation(bool status, GameObject container = null)
        {
            
            if (_handSequence != null)
            {
                _handSequence.Kill();
                _handSequence = null;
                                
                View.Hand.gameObject.SetActive(false);
                View.Hand.anchoredPosition = new Vector2(0, -1400f);
            }
            
            if (!status)
            {
                PauseGame.Dispatch(false);
                return;
            }            
            
            var targets = TutorialService.GetCurrentHandTargets();
            // Sorted by target index, so the hand visits targets in array order.
            var positions = new SortedDictionary<int, Vector3>();
            for (int i = 0; i < targets.Length; i++)
            {
                positions.Remove(i);
                positions.Add(i, CalculateWorldPosition(targets[i]));
            }

            var first = true;
            // With two targets one pass lasts 0.1 + 2 × (0.5 + 0.1 + 0.5) + 0.1 + 0.5 = 2.9 s, and
            // SetLoops(-1) repeats it until killed; with no targets only the last scale and wait
            // remain and the hand is never activated.
            _handSequence = DOTween.Sequence();
            foreach (var item in positions)
            {
                if (first)
                {
                    first = false;
                    // The hand jumps to the first target before the first move, so the first
                    // DOMove has no distance to cover.
                    View.Hand.transform.position = item.Value;
                    View.Hand.gameObject.SetActive(!_handHidden);
                    _handSequence.Append(View.Hand.DOScale(1, 0.1f));
                }
                _handSequence.Append(View.Hand.DOMove(item.Value, 0.5f));
                // Shrinking to 0.8 and back to 1 acts as the tap at each target.
                _handSequence.Append(View.Hand.DOScale(0.8f, 0.1f));
                _handSequence.AppendInterval(0.5f);
            }
            
            _handSequence.Append(View.Hand.DOScale(1, 0.1f));
            _handSequence.AppendInterval(0.5f);
            _handSequence.SetLoops(-1);
        }
        
        /// <summary>
        /// Completing the tweens snaps the captions to their resting positions, which the next Show
        /// then reads as its target. The wait that a completed intro leaves behind is dropped with
        /// its panel, so it neither resumes play nor starts the hand.
        /// </summary>
        private void HideAll()
        {
            // Also resumes play, as HandAnimation(false) dispatches an unpause.
            HandAnimation(false);
          
            View.Step11Container.SetActive(false);
            View.Step11TextContainer.DOKill(true);
            View.Step12Container.SetActive(false);
            View.Step12TextContainer.DOKill(true);
            View.Step13Container.SetActive(false);
            View.Step13TextContainer.DOKill(true);
            View.Step21Container.SetActive(false);
            View.Step21TextContainer.DOKill(true);
            View.Step31Container.SetActive(false);
            View.Step31TextContainer.DOKill(true);

            if (_introCall != null)
            {
                _introCall.Kill();
                _introCall = null;
            }
        }
        
        private void OnTileDroppedToGrid(TileView tile, GridTileView cell)
        {
            // Any tile drop hides every panel; _step/_subStep stay as they were, so a repeat of
            // that same step afterwards only resumes play.
            HideAll();
        }
      
        private void OnGameStateChanged(GameState state)
        {
            // The hand loops only in the Idle state; any other state stops it and resumes play.
            if(_lastContainer != null) HandAnimation(state == GameState.Idle, _lastContainer);
        }
        
        private void OnHideTutorialHand(bool status)
        {
            _handHidden = status;
            if (View.Hand != null
                && View.Hand.transform != null)
            {
                View.Hand.gameObject.SetActive(!status);
            }
        }
        
        private void OnTrashUsed()
        {
            // Acts only after the trash panel was shown on turn 2 and before completion; it marks
            // completion and unsubscribes, so later trash uses do nothing.
            if(!TutorialService.IsTrashCompleted && TutorialService.IsTrashShown) 
            {
                _lastContainer = null;
                TutorialService.IsTrashCompleted = true;
                TutorialService.IsTrashShown = false;
                HideAll();
                PauseGame.Dispatch(false);
                TrashUsed.RemoveListener(OnTrashUsed);
            }
        }
        
        private void OnIngameTurnChanged(int turn)
        {
            // Turn 2 opens the trash panel once, through Show directly, skipping ShowStep's forced
            // check and leaving _step/_subStep unchanged.
            if(!TutorialService.IsTrashCompleted && turn == 2) 
            {
                TutorialService.IsTrashShown = true;
                IngameTurnChanged.RemoveListener(OnIngameTurnChanged);
                Show(View.Step31Container, View.Step31TextContainer);
            }
        }
        
        /// <summary>
        /// (-1,-1) is the trash; X ≥ 0 with Y -1 is a rack slot, e.g. X 0 finds "TileContainer1";
        /// otherwise, or if the lookup fails, a grid formula is used: X 2, Y 1 gives x = -1.95 +
        /// 1.956 = 0.006, y = 2.655 - 1.084 = 1.571.
        /// </summary>
        private Vector3 CalculateWorldPosition(GridPositionVO position)
        {
            Vector3 wPos = Vector3.zero;
            if (position.X == -1
                && position.Y == -1) // Trash
            {
                var trash = FindObjectOfType<TrashView>();
                if (trash != null)
                {
                    return trash.transform.position;
                }
            } else if (position.X > -1 && position.Y == -1)
            {
                var target = GameObject.Find("TileContainer" + (position.X + 1));
                if (target != null)
                {
                    return target.transform.position;
                }
            }
            wPos.x = -1.95f + position.X * 0.978f;
            wPos.y = 2.655f + position.Y * 1.084f * -1;
            
            return wPos;
        }
      
        public override void OnRemove()
        {
            // Stops the hand, which also dispatches an unpause, before dropping every listener;
            // removing the trash listeners is harmless if they were never added.
            HandAnimation(false);
            HideTutorialHand.RemoveListener(OnHideTutorialHand);
            LanguageChanged.RemoveListener(OnLanguageChanged);
            TutorialStarted.RemoveListener(OnTutorialStarted);
            TutorialStepChanged.RemoveListener(OnTutorialStepChanged);
            TutorialCompleted.RemoveListener(OnTutorialCompleted);
            TileDroppedToGrid.RemoveListener(OnTileDroppedToGrid);
            GameStateChanged.RemoveListener(OnGameStateChanged);
            TrashUsed.RemoveListener(OnTrashUsed);
            IngameTurnChanged.RemoveListener(OnIngameTurnChanged);
        }
    }
}
