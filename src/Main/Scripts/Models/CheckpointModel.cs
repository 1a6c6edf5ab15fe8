/*
 * Tracks the last checkpoint level reached, stored under "Checkpoint" with 0 meaning none. The
 * minimum level and spacing are read from Remote Config on every call. Has accepts a level only if
 * it is at or above the minimum, above the stored checkpoint, and a multiple of the spacing. Apply
 * stores the level only in that case, so Last never decreases.
 */
using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Services;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Firebase.RemoteConfig;
using UnityEngine;

namespace Assets.Main.Scripts.Models
{
    public class CheckpointModel : ICheckpointModel
    {
        [Inject]
        public IPersistenceService PersistenceService { get; set; }
        
        public int Last
        {
            get
            {
                return PersistenceService.GetInt("Checkpoint", 0);
            }
            private set
            {
                PersistenceService.SetInt("Checkpoint", value);
            }
        }

        public bool Has(int level)
        {
            var minLevel = 5;
            var mod = 5;
            
            minLevel = FirebaseRemoteConfigHelper.IntValue(FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.Checkpoint.Minimum));
            mod = FirebaseRemoteConfigHelper.IntValue(FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.Checkpoint.Mod));
          
            if (level < minLevel || level <= Last)
                return false;
            
            return level % mod == 0;
        }

        public int Calculate(int level)
        {
            var minLevel = 5;
            var mod = 5;
            
            minLevel = FirebaseRemoteConfigHelper.IntValue(FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.Checkpoint.Minimum));
            mod = FirebaseRemoteConfigHelper.IntValue(FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.Checkpoint.Mod));
            
            if (level < minLevel || level <= Last)
                return Last;
            
            // Rounds down to a multiple of mod but never below Last. With mod 5 and Last 10, level
            // 17 gives 15 and level 12 gives 10.
            var nearest = level - (level % mod);
            nearest = Mathf.Max(nearest, Last);
            return nearest;
        }
        
        public void Apply(int level)
        {
            if (!Has(level))
                return;
            
            Last = level;
        }
    }
}
