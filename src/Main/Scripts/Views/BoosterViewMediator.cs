/*
 * Prices one booster button from remote config and from how often that booster was used this game,
 * and enables the button from the price, the player's level, the diamond balance and a per-turn
 * use limit. Every subscribed signal ends in CalculatePrice, which writes the price text and calls
 * SetActive. Use history is kept in two places: IngameStatsModel.BoosterLevels for the whole game,
 * and a persisted per-type counter that is reset each turn.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.Core.AnalyticsService.Services.Interfaces;
using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.Game.Scripts.Signals;
using Assets.Game.Scripts.SuperRummyService;
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Models.Signals;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Services;
using Assets.Main.Scripts.Signals;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;

namespace Assets.Main.Scripts.Views
{
    class BoosterViewMediator : Mediator
    {
        #region Services

        [Inject]
        public BoosterView View { get; set; }
        
        [Inject]
        public IPersistenceService PersistenceService { get; set; }
        
        [Inject]
        public IViewManagerService ViewManagerService { get; set; }

        [Inject]
        public IApplicationModel ApplicationModel { get; set; }
        
        [Inject]
        public DiamondsChangedSignal DiamondsChanged { get; set; }

        [Inject]
        public IIngameModel IngameModel { get; set; }
        
        [Inject]
        public IIngameStatsModel IngameStatsModel { get; set; }

        [Inject]
        public BoosterUsedSignal BoosterUsed { get; set; }

        [Inject]
        public BoosterLevelLoadedSignal BoosterLevelLoaded { get; set; }

        [Inject]
        public IngameTurnChangedSignal IngameTurnChanged { get; set; }

        [Inject]
        public LevelUpSignal LevelUp { get; set; }

        [Inject]
        public PauseGameSignal PauseGame { get; set; }

        [Inject]
        public IAnalyticsService AnalyticsService { get; set; }

        #endregion

        /// <summary>
        /// Starts at int.MaxValue so the booster counts as unaffordable until CalculatePrice runs;
        /// OnRegister runs it at once.
        /// </summary>
        private int _currentPrice = int.MaxValue;
        
        /// <summary>
        /// Uses of this booster in the current turn, persisted under a key built from the type,
        /// e.g. "BoosterView.Joker", and 0 when nothing is stored.
        /// </summary>
        public int Count
        {
            get { return PersistenceService.GetInt("BoosterView." + View.Type, 0); }
            set { PersistenceService.SetInt("BoosterView." + View.Type, value); }
        }
        
        public override void OnRegister()
        {
            DiamondsChanged.AddListener(OnDiamondsChanged);
            // Called once with the current balance so the price and state are set before any
            // change arrives.
            OnDiamondsChanged(ApplicationModel.Diamonds);

            BoosterUsed.AddListener(OnBoosterUsed);
            BoosterLevelLoaded.AddListener(OnBoosterLevelLoaded);
            IngameTurnChanged.AddListener(OnIngameTurnChanged);
            LevelUp.AddListener(OnLevelUp);

            GetComponent<Button>().onClick.AddListener(OnClicked);
            
            CalculatePrice();
        }

        private void OnLevelUp(int level)
        {
            CalculatePrice();
        }

        /// <summary>
        /// The price is recomputed first so the check uses current config and counts; when the
        /// player can afford it, this handler does nothing more.
        /// </summary>
        private void OnClicked()
        {
            CalculatePrice();
            
            if (ApplicationModel.Diamonds < _currentPrice)
            {
                // When diamonds fall short, the game is paused and the shop view is opened.
                PauseGame.Dispatch(true);
                ViewManagerService.Get<GoShopView>(true);
            }
        }

        private void OnIngameTurnChanged(int turn)
        {
            // Resets the per-turn use counter so the turn limit starts again each turn.
            Count = 0;
            CalculatePrice();
        }

        private void OnBoosterUsed(BoosterType booster)
        {
            // Each button tracks only its own type, so signals for other boosters are ignored.
            if (booster != View.Type) return;

            // The level is raised first, but the charge below still uses _currentPrice from the
            // last CalculatePrice; the raise only affects the next price.
            if (!IngameStatsModel.BoosterLevels.ContainsKey(View.Type))
                IngameStatsModel.BoosterLevels.Add(View.Type, 0);
            IngameStatsModel.BoosterLevels[View.Type]++;

            // Subtracts the price that was shown: with a price of 140 and 500 diamonds the balance
            // becomes 360, and that value is logged.
            ApplicationModel.Diamonds -= Mathf.Abs(_currentPrice);
            AnalyticsService.Router.LogCustom("boosterUsed", new Dictionary<string, object>
            {
                {"type", booster.ToString()},
                {"currentDiamond", ApplicationModel.Diamonds}
            });
            // Counted after the charge; the CalculatePrice that follows may disable the button
            // once the turn limit is reached.
            Count++;
            CalculatePrice();
        }

        private void OnBoosterLevelLoaded(BoosterType booster, int level)
        {
            Debug.LogFormat("OnBoosterLevelLoaded {0} = {1}",booster,level);
            // Only a level loaded for this booster's type causes repricing.
            if (booster != View.Type) return;

            CalculatePrice();
        }

        private void OnDiamondsChanged(int diamonds)
        {
            CalculatePrice();
        }

        private void CalculatePrice()
        {
            // Adds a zero entry so the indexing below cannot throw for a type that has not been
            // used yet.
            if (!IngameStatsModel.BoosterLevels.ContainsKey(View.Type))
                IngameStatsModel.BoosterLevels.Add(View.Type, 0);

            // If the type matches none of the four cases, the price stays at 999 with no
            // increment.
            int baseline = 999;
            int increasement = 0;
            int minimumLevel = 999;

            minimumLevel = FirebaseRemoteConfigHelper.IntValue(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.Booster.MinimumLevel));

            switch (View.Type)
            {
                case BoosterType.Joker:
                    baseline = FirebaseRemoteConfigHelper.IntValue(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.Booster.JokerPrice));
                    increasement = FirebaseRemoteConfigHelper.IntValue(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.Booster.JokerIncrement));
                    break;

                case BoosterType.HorizontalBomb:
                    baseline = FirebaseRemoteConfigHelper.IntValue(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.Booster.HorizontalBombPrice));
                    increasement = FirebaseRemoteConfigHelper.IntValue(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.Booster.HorizontalBombIncrement));
                    break;

                case BoosterType.VerticalBomb:
                    baseline = FirebaseRemoteConfigHelper.IntValue(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.Booster.VerticalBombPrice));
                    increasement = FirebaseRemoteConfigHelper.IntValue(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.Booster.VerticalBombIncrement));
                    break;
                    
                case BoosterType.Tnt:
                    baseline = FirebaseRemoteConfigHelper.IntValue(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.Booster.TntPrice));
                    increasement = FirebaseRemoteConfigHelper.IntValue(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.Booster.TntIncrement));
                    break;
            }
      
            // The increment applies only from the remote minimum level onward and after at least
            // one use: price 100, increment 20, used twice at or above that level gives 100 + 2 ×
            // 20 = 140; below that level the price stays 100.
            if (IngameModel.Level >= minimumLevel && IngameStatsModel.BoosterLevels[View.Type] > 0)
                baseline += IngameStatsModel.BoosterLevels[View.Type] * increasement;

            // Abs turns a negative configured sum into a positive price; a price of 0 keeps the
            // button disabled below.
            baseline = Mathf.Abs(baseline);
            _currentPrice = baseline;
            View.PriceText.text = _currentPrice.ToString();

            var changeState = false;
            
            // A turn limit of 0 or less means there is no per-turn limit.
            int turnUseCount = FirebaseRemoteConfigHelper.IntValue(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.Booster.TurnUseCount));
            if (turnUseCount > 0)
            {
                // Reaching the limit disables the button whatever the price or balance; with a
                // limit of 1, one use disables it until OnIngameTurnChanged resets Count.
                if (Count >= turnUseCount)
                {
                    SetActive(false);
                    changeState = true;
                }
            }
            if (!changeState)
            {
                var unlockLevel = 5;
                unlockLevel = FirebaseRemoteConfigHelper.IntValue(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.Booster.UnlockLevel));

                // Enabled only at or above the remote unlock level, with a positive price and
                // enough diamonds; at level 6 with unlock level 5, price 140 and 100 diamonds it
                // stays disabled.
                SetActive(IngameModel.Level >= unlockLevel && _currentPrice > 0 && ApplicationModel.Diamonds >= _currentPrice);
            }
        }

        /// <summary>
        /// Switches the BoxCollider2D, the two icons and the price color together; the Button click
        /// listener is left unchanged.
        /// </summary>
        private void SetActive(bool status)
        {
            GetComponent<BoxCollider2D>().enabled = status;

            View.IconActive.SetActive(status);
            View.IconDeactive.SetActive(!status);

      
            View.PriceText.color = status ? View.PriceActiveColor : View.PriceDeactiveColor;
        }
    
        public override void OnRemove()
        {
            // Removes each of the five signal listeners added in OnRegister.
            DiamondsChanged.RemoveListener(OnDiamondsChanged);
            BoosterUsed.RemoveListener(OnBoosterUsed);
            BoosterLevelLoaded.RemoveListener(OnBoosterLevelLoaded);
            IngameTurnChanged.RemoveListener(OnIngameTurnChanged);
            LevelUp.RemoveListener(OnLevelUp);
        }
    }
}
