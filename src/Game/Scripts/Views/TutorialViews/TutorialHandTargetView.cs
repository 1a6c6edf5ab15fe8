/*
 * Marker component holding an integer Order for a tutorial hand target.
 */
using Assets.Game.Scripts.SuperRummyService.VOs;
using UnityEngine;

namespace Assets.Game.Scripts.Views.TutorialViews
{
    public class TutorialHandTargetView : MonoBehaviour
    {
        public int Order;
    }
}
