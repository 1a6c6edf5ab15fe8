/*
 * Declares an empty MonoBehaviour whose RequireComponent attribute makes Unity ensure a
 * RectTransform on any GameObject it is added to.
 */
using Assets.Core.AudioService.Signals;
using Assets.Game.Scripts.Controler;
using Assets.Game.Scripts.Services;
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.Signals;
using Assets.Game.Scripts.SuperRummyService.VOs;
using Assets.Game.Scripts.Utils;
using UnityEngine;

namespace Assets.Game.Scripts.Views
{
    [RequireComponent(typeof(RectTransform))]
    public class MoveView : MonoBehaviour
    {
    }
}
