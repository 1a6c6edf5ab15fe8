/*
 * Links TileView to the framework's mediation through an injected View property, but it registers
 * no listeners and does nothing when registered or removed.
 */
using Assets.Core.AudioService.Signals;
using Assets.Game.Scripts.Controler;
using Assets.Game.Scripts.Services;
using Assets.Game.Scripts.SuperRummyService.VOs;
using Assets.Game.Scripts.Utils;
using DG.Tweening;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;

namespace Assets.Game.Scripts.Views
{
    internal class TileViewMediator : Mediator
    {
        [Inject]
        public TileView View { get; set; }

        public override void OnRegister()
        {
        }

        public override void OnRemove()
        {
        }
    }
}
