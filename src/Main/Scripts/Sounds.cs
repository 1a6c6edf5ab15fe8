/*
 * Holds audio clips set in the inspector and exposes the most recently awakened instance through a
 * static property, which the alert mediator reads for its click sound.
 */
namespace Assets.Main.Scripts
{
    using UnityEngine;

    public class Sounds : MonoBehaviour
    {
        public static Sounds Instance { get; private set; }

        public AudioClip GameOver;
        public AudioClip RewardedAdReady;
        public AudioClip UiClick;

        public void Awake()
        {
            Instance = this;
        }
    }
}
