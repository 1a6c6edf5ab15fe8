using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using Assets.StrangeIoC.scripts.strange.extensions.promise.api;
using Assets.StrangeIoC.scripts.strange.extensions.promise.impl;
using DG.Tweening;
using UnityEngine;

namespace Assets.Main.Scripts.Views
{
    /// <summary>
    /// Flies copies of Prefab from one world position to another, one icon per unit of the amount
    /// up to MaxIcons. The promise Run returns resolves when the last icon arrives.
    /// </summary>
    internal class RewardView : View
    {
        private const int MaxIcons = 10;
        private const float FlightSeconds = 0.8f;
        private const float IconInterval = 0.08f;

        /// <summary>
        /// The icon; a shop may replace it with its own before Run.
        /// </summary>
        public GameObject Prefab;

        private readonly Promise _arrived = new Promise();

        public IPromise Arrived
        {
            get { return _arrived; }
        }

        public IPromise Run(Vector2 from, Vector2 to, int amount)
        {
            if (Prefab == null)
            {
                _arrived.Dispatch();
                return _arrived;
            }

            var count = Mathf.Max(1, Mathf.Min(amount, MaxIcons));
            var landed = 0;

            for (var i = 0; i < count; i++)
            {
                var icon = Object.Instantiate(Prefab);
                icon.transform.SetParent(transform, false);
                icon.transform.position = from;
                icon.SetActive(true);

                icon.transform.DOMove(to, FlightSeconds).SetDelay(i * IconInterval).SetEase(Ease.InBack).OnComplete(() =>
                {
                    Object.Destroy(icon);
                    if (++landed == count) _arrived.Dispatch();
                });
            }

            return _arrived;
        }
    }
}
