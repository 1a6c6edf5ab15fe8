using System.Collections.Generic;
using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.Core.ViewManagerService.Signals;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using UnityEngine;

namespace Assets.Core.ViewManagerService.Services
{
    /// <summary>
    /// Only the top screen is active: the menu is hidden while a game is up and shown again when
    /// it closes (the menu pauses its window queue while hidden). Popups stay as they are.
    /// </summary>
    public class BreadcrumbsService : IBreadcrumbsService
    {
        [Inject]
        public BreadcrumbsUpdatedSignal BreadcrumbsUpdated { get; set; }

        private readonly List<MonoBehaviour> _views = new List<MonoBehaviour>();
        private readonly HashSet<MonoBehaviour> _screens = new HashSet<MonoBehaviour>();

        public void Add(MonoBehaviour view, bool isScreen)
        {
            if (isScreen)
            {
                var below = GetLastScreen();
                if (below != null) below.gameObject.SetActive(false);
                _screens.Add(view);
            }

            _views.Add(view);
            BreadcrumbsUpdated.Dispatch(_views.Count);
        }

        public void Pop(MonoBehaviour view)
        {
            // The view is removed wherever it is, not only from the top.
            var index = _views.LastIndexOf(view);
            if (index < 0) return;

            _views.RemoveAt(index);
            if (_screens.Remove(view))
            {
                var top = GetLastScreen();
                if (top != null) top.gameObject.SetActive(true);
            }

            // Only a change of the top is announced; a view removed below it leaves the top as it was.
            if (index == _views.Count) BreadcrumbsUpdated.Dispatch(_views.Count);
        }

        public MonoBehaviour GetLast()
        {
            return _views.Count == 0 ? null : _views[_views.Count - 1];
        }

        private MonoBehaviour GetLastScreen()
        {
            return _views.FindLast(v => v != null && _screens.Contains(v));
        }
    }
}
