/*
 * Checks creation order and locking in the view manager, and screen hiding in the breadcrumbs
 * service. The constructor writes a JSON descriptor for each test view under Resources/Views and
 * binds the view manager on a fresh context. It roots the manager on a canvas, points it at those
 * descriptors and records the int carried by every breadcrumbs update. Dispose deletes the
 * descriptors after each fact.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Assets.Core;
using Assets.Core.ViewManagerService;
using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.Core.ViewManagerService.Signals;
using Assets.StrangeIoC.scripts.strange.extensions.context.impl;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using UnityEngine;
using Xunit;

namespace Tests.Core
{
    /// <summary>
    /// These are empty views, used only as distinct types for the descriptors to name.
    /// </summary>
    public class PopupView : View
    {
    }

    public class BannerView : View
    {
    }

    public class ViewManagerServiceTests : IDisposable
    {
        private static readonly string Views = Path.Combine(AppContext.BaseDirectory, "Resources", "Views");
        private readonly SignalContext _context;
        private readonly IViewManagerService _views;
        private readonly IBreadcrumbsService _breadcrumbs;
        private readonly Transform _root;
        private readonly List<int> _counts = new List<int>();

        public ViewManagerServiceTests()
        {
            PlayerLoop.Reset();
            // Each descriptor gives the view's name and lists its component by full type name,
            // such as Tests.Core.PopupView.
            foreach (var name in new[] { "PopupView", "BannerView" })
            {
                Directory.CreateDirectory(Views);
                File.WriteAllText(Path.Combine(Views, name + ".json"),
                    "{ \"name\": \"" + name + "\", \"components\": [\"Tests.Core." + name + "\"] }");
            }

            var bootstrap = new GameObject("Bootstrap");
            _context = new SignalContext(bootstrap.AddComponent<ContextView>());
            ViewManagerConfig.Bind(_context);
            _context.injectionBinder.GetInstance<BreadcrumbsUpdatedSignal>().AddListener(_counts.Add);

            var canvas = new GameObject("Canvas");
            canvas.transform.SetParent(bootstrap.transform, false);
            _views = _context.injectionBinder.GetInstance<IViewManagerService>();
            _views.SetRoot(canvas.AddComponent<Canvas>());
            _views.BasePath = "Views/";
            _root = canvas.transform;
            _breadcrumbs = _context.injectionBinder.GetInstance<IBreadcrumbsService>();
        }

        public void Dispose()
        {
            File.Delete(Path.Combine(Views, "PopupView.json"));
            File.Delete(Path.Combine(Views, "BannerView.json"));
        }

        [Fact]
        public void NewViewsComeToTheFrontBelowTheAlwaysOnTopOnes()
        {
            _views.SetAlwaysOnTop<BannerView>();
            var banner = _views.Create<BannerView>();
            var first = _views.Create<PopupView>();
            var second = _views.Create<PopupView>();

            // The banner is created first but kept on top, so each popup lands below it. The
            // children end up as first popup, second popup and banner at indices 0, 1 and 2.
            Assert.Same(banner.transform, _root.GetChild(2));
            Assert.Same(second.transform, _root.GetChild(1));
            Assert.Same(second, _views.GetOnly<PopupView>());

            _views.Lock<BannerView>();
            _views.DestroyAll();
            // A destroyed Unity object compares equal to null only after the frame has run, so the
            // loop is stepped once before the check.
            PlayerLoop.Frame();
            Assert.True(first == null && second == null);
            // The locked banner survives DestroyAll.
            Assert.Same(banner, _views.GetOnly<BannerView>());
        }

        [Fact]
        public void AScreenHidesTheScreenBelowItUntilItIsPopped()
        {
            var menu = new GameObject("Menu").AddComponent<BannerView>();
            var game = new GameObject("Game").AddComponent<BannerView>();
            var popup = new GameObject("Popup").AddComponent<PopupView>();

            // The second argument marks a screen. Adding the game screen hides the menu screen
            // below it, while the popup between them stays shown.
            _breadcrumbs.Add(menu, true);
            _breadcrumbs.Add(popup, false);
            _breadcrumbs.Add(game, true);
            Assert.False(menu.gameObject.activeSelf);
            Assert.True(popup.gameObject.activeSelf);

            _breadcrumbs.Pop(popup);
            Assert.Same(game, _breadcrumbs.GetLast());
            _breadcrumbs.Pop(game);
            Assert.True(menu.gameObject.activeSelf);
            Assert.Same(menu, _breadcrumbs.GetLast());
            // Popping a view that is no longer listed sends no update, so the recorded counts stop
            // at 1.
            _breadcrumbs.Pop(game);
            // The popup below the top went without an update.
            Assert.Equal(new[] { 1, 2, 3, 1 }, _counts);
        }
    }
}
