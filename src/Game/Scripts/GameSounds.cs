/*
 * Scene-held library of sound clips, reached through a static Instance set in Awake. Instance is
 * null until this object has awoken, and if several exist it points to the last one awoken.
 */
using UnityEngine;

namespace Assets.Game.Scripts
{
    public class GameSounds : MonoBehaviour
    {
        public static GameSounds Instance { get; private set; }

        public AudioClip TileDragStart;
        public AudioClip TileDrop;
        public AudioClip TileDropFail;
        public AudioClip TileUnfreeze;
        public AudioClip LuckyNumberPlaced;
        public AudioClip[] Match;
        public AudioClip BoosterBomb;
        public AudioClip BoosterTnt;
        public AudioClip LevelUp;
        public AudioClip NewTiles;
        public AudioClip UseTrash;

        public void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Clamps the count into the array, so with 3 clips a count of 7 uses index 2 and -1 uses
        /// index 0. If that slot is empty, the first non-null clip is returned. Returns null when
        /// the array is empty or holds only nulls.
        /// </summary>
        public AudioClip GetMatchClip(int count)
        {
            if (Match == null || Match.Length == 0)
            {
                return null;
            }
        
            if (count < 0)
            {
                count = 0;
            }
            if (count >= Match.Length)
            {
                count = Match.Length - 1;
            }

            if (Match[count] != null)
            {
                return Match[count];
            }
        
            if (count >= Match.Length)
            {
                for (var i = count; i >= 0; i--)
                {
                    if (Match[i] != null)
                    {
                        return Match[i];
                    }
                }
            }
            else
            {
                for (var i = 0; i < Match.Length; i++)
                {
                    if (Match[i] != null)
                    {
                        return Match[i];
                    }
                }
            }
        
            return null;
        }
    }
}
