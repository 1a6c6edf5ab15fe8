/*
 * Decides whether a level earns a badge, what reward it pays, whether an interstitial goes with it
 * and which color it shows. The integer fields start with built-in defaults. UpdateValues
 * overwrites them from Remote Config at construction and again at the start of Has and GetReward,
 * so those two always use current values. GetColor does not refresh, so it uses _minLevel as left
 * by the last refresh. HasInterstitial reads its list directly from Remote Config on each call.
 */
using System;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Services;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Firebase.RemoteConfig;
using UnityEngine;

namespace Assets.Main.Scripts.Models
{
    public class BadgeModel : IBadgeModel
    {
        private int _minLevel = 8;

        private int _multiplier = 5;
        private int _multiplierIncrementLevel = 10;
        private int _multiplierIncrement = 1;

        /// <summary>
        /// These are the seventeen badge colors. GetColor cycles through them by level, and entry 0
        /// also serves every level below the minimum.
        /// </summary>
        private readonly Color[] _colors = new Color[]
        {
            new Color(254/255f, 194/255f, 0/255f),
            new Color(52/255f, 152/255f, 247/255f),
            new Color(143/255f, 100/255f, 246/255f),
            new Color(255/255f, 148/255f, 0/255f),
            new Color(252/255f, 79/255f, 159/255f),
            new Color(77/255f, 184/255f, 70/255f),
            new Color(182/255f, 47/255f, 214/255f),
            new Color(19/255f, 186/255f, 178/255f),
            new Color(102/255f, 126/255f, 234/255f),
            new Color(247/255f, 89/255f, 89/255f),
            new Color(252/255f, 129/255f, 77/255f),
            new Color(147/255f, 208/255f, 81/255f),
            new Color(80/255f, 140/255f, 183/255f),
            new Color(19/255f, 150/255f, 135/255f),
            new Color(247/255f, 146/255f, 172/255f),
            new Color(15/255f, 158/255f, 188/255f),
            new Color(173/255f, 56/255f, 142/255f)
        };
        
        [PostConstruct]
        public void PostConstruct()
        {
            UpdateValues();
        }

        private void UpdateValues()
        {
            _minLevel = FirebaseRemoteConfigHelper.IntValue(FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.Badges.MinimumLevel));
            
            _multiplier = FirebaseRemoteConfigHelper.IntValue(FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.Badges.Multiplier));
            _multiplierIncrementLevel = FirebaseRemoteConfigHelper.IntValue(FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.Badges.MultiplierIncrementLevel));
            _multiplierIncrement = FirebaseRemoteConfigHelper.IntValue(FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.Badges.MultiplierIncrement));
        }

        public bool HasInterstitial(int level)
        {
            var interstitialLevels = FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.Badges.InterstitialLevels).StringValue;
            if (string.IsNullOrEmpty(interstitialLevels))
                return false;
            
            // Matching is by exact string and spaces are not trimmed, so a list like "5, 10" will
            // not match level 10.
            var levels = interstitialLevels.Split(',');
            var index = Array.IndexOf(levels, level.ToString());

            return index > -1;
        }

        public bool Has(int level)
        {
            UpdateValues();
            return level >= _minLevel;
        }

        /// <summary>
        /// With multiplier 5, increment level 10 and increment 1, level 25 gives rateFactor 25/10 -
        /// 1 = 1, rate 6 and reward 150. Level 15 gives rateFactor 0, rate 5 and reward 75. The
        /// rate is never allowed below 1.
        /// </summary>
        public int GetReward(int level)
        {
            UpdateValues();
            
            var rateFactor = (level / _multiplierIncrementLevel) - 1;
            rateFactor = Mathf.Max(0, rateFactor);

            var rate = _multiplier + (rateFactor * _multiplierIncrement);
            rate = Mathf.Max(1, rate);
            
            return level * rate;
        }

        public Color GetColor(int level)
        {
            if (level < _minLevel)
                return _colors[0];
            
            // For example, level 20 gives index 20 % 17 = 3.
            var index = level % _colors.Length;
            return _colors[index];
        }
    }
}
