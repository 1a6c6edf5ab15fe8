/*
 * Persists the running game as one JSON string under a single key and restores it, gathering save
 * data from the rummy service and the grid, in-game and stats models into one SaveGameVO. Save
 * snapshots each part through its GetData, links the parts back to the container and writes the
 * JSON through the persistence service. Load reads and caches the container, checks every part,
 * then hands each part to its owner's LoadData. A restart signal deletes the stored key and
 * switches the service off, so later Load and Save calls do nothing.
 */
using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.Signals;
using Assets.Game.Scripts.SuperRummyService.VOs.SaveGame;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.Main.Scripts.Signals;

namespace Assets.Game.Scripts.SuperRummyService.Services
{
    public class SaveGameService : ISaveGameService
    {
        private const string SaveGameKey = "SaveGame";
    
        [Inject]
        public IPersistenceService PersistenceService { get; set; }
        [Inject]
        public ISuperRummyService SuperRummyService { get; set; }
        [Inject]
        public IGridModel GridModel { get; set; }
        [Inject]
        public IIngameModel IngameModel { get; set; }
        [Inject]
        public IIngameStatsModel IngameStatsModel { get; set; }
        [Inject]
        public ITileBucketModel TileBucketModel { get; set; }
        [Inject]
        public ITutorialService TutorialService { get; set; }
        [Inject]
        public RestartGameSignal RestartGame { get; set; }

        /// <summary>
        /// Set only by a restart and never cleared in this class, so Load and Save return early
        /// from then on.
        /// </summary>
        private bool _disabled;

        /// <summary>
        /// Cached container: Load reuses it instead of reading storage again, and Save overwrites
        /// its parts in place.
        /// </summary>
        private SaveGameVO _vo;

        [PostConstruct]
        public void PostConstruct()
        {
            RestartGame.AddListener(OnRestartGame);
        }

        private void OnRestartGame(bool showAd)
        {
            _disabled = true;
            Clear();
        }

        public bool Load()
        {
            // Cleared first so every early return leaves the flag false; only a fully valid save
            // sets it true.
            IngameModel.LoadedGame = false;
            if (TutorialService.Active)
                return false;
            if (_disabled)
                return false;
            if (_vo == null)
            {
                string str = PersistenceService.GetString(SaveGameKey);
                if (!string.IsNullOrEmpty(str))
                {
                    // JSON that fails to parse leaves the cache null, as does a missing or empty
                    // string, and the check below then returns false.
                    try {
                        _vo = Newtonsoft.Json.JsonConvert.DeserializeObject<SaveGameVO>(str);
                    } catch (System.Exception) {
                        _vo = null;
                    }
                }
            }
            // Any missing or invalid part rejects the whole save, so nothing is loaded partially.
            if (_vo == null || _vo.SuperRummyService == null || !_vo.SuperRummyService.IsValid() || 
                _vo.GridModel == null || !_vo.GridModel.IsValid() || 
                _vo.IngameModel == null || !_vo.IngameModel.IsValid() || 
                _vo.IngameStatsModel == null || !_vo.IngameStatsModel.IsValid())
                return false;

            // Set before the LoadData calls because SuperRummyService.LoadData assigns
            // NextTileCount, whose setter generates fresh tiles only when LoadedGame is false.
            IngameModel.LoadedGame = true;

            SetParents();
            // The grid is restored before SuperRummyService, whose LoadData looks up the saved
            // lucky-number cell in GridModel by position.
            GridModel.LoadData(_vo.GridModel);
            IngameStatsModel.LoadData(_vo.IngameStatsModel);
            SuperRummyService.LoadData(_vo.SuperRummyService);
            IngameModel.LoadData(_vo.IngameModel);

            return true;
        }

        public void Save()
        {
            if (_disabled)
                return;

            if (_vo == null)
                _vo = new SaveGameVO();
            
            _vo.SuperRummyService = SuperRummyService.GetData();
            _vo.GridModel = GridModel.GetData();
            _vo.IngameModel = IngameModel.GetData();
            _vo.IngameStatsModel = IngameStatsModel.GetData();

            // Links the parts just assigned back to the container before they are serialized.
            SetParents();
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(_vo);
            PersistenceService.SetString(SaveGameKey, json);
            PersistenceService.Save();

            UnityEngine.Debug.LogWarning("Saved: " + _vo.IngameModel.Score);
        }

        private void SetParents()
        {
            if (_vo == null)
                return;

            if (_vo.SuperRummyService != null) 
                _vo.SuperRummyService.Parent = _vo;
            if (_vo.GridModel != null) 
                _vo.GridModel.Parent = _vo;
            if (_vo.IngameModel != null) 
                _vo.IngameModel.Parent = _vo;
            if (_vo.IngameStatsModel != null) 
                _vo.IngameStatsModel.Parent = _vo;
        }

        public void Clear()
        {
            // Removes only the stored key; outside a restart the cached container stays in memory
            // and Load can still use it.
            PersistenceService.DeleteKey(SaveGameKey);
        }
    }
}
