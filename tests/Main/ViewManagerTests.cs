/*
 * Checks the view manager. An alert created over the main menu is parented to the root and is the
 * last breadcrumb until its close button destroys it, which brings the breadcrumbs back to the
 * menu. A loading view returned by Get stays the same instance until Destroy removes it.
 */
using System.Collections.Generic;
using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.Core.ViewManagerService.Signals;
using Assets.Main.Scripts.Views;
using UnityEngine;
using Xunit;

namespace Tests.Main
{
    public class ViewManagerTests : ProgramTest
    {
        [Fact]
        public void AnAlertShowsTheCallersTextUntilItsCloseButtonClosesIt()
        {
            Boot(1f);
            var views = Get<IViewManagerService>();
            var breadcrumbs = Get<IBreadcrumbsService>();
            var counts = new List<int>();
            Get<BreadcrumbsUpdatedSignal>().AddListener(counts.Add);

            var alert = views.Create<AlertView>();
            alert.ContentText.text = "No connection.";
            Frames(0.1f);

            Assert.Same(views.GetRoot().transform, alert.transform.parent);
            Assert.Same(alert, breadcrumbs.GetLast());
            Assert.Equal("No connection.", alert.ContentText.text);

            alert.CloseButton.onClick.Invoke();
            Frames(0.1f);

            // A destroyed Unity object compares equal to null through its overloaded ==, which
            // Assert.Null does not use, so the comparison is written out.
            Assert.True(alert == null);
            Assert.Same(views.GetOnly<MainView>(), breadcrumbs.GetLast());
            // The breadcrumbs updated signal reports 2 with the alert on top and 1 after it
            // closes.
            Assert.Equal(new[] { 2, 1 }, counts);
            // Destroy returns false once no alert is left.
            Assert.False(views.Destroy<AlertView>());
            Assert.Empty(PlayerLoop.Errors);
        }

        [Fact]
        public void TheLoadingScreenStaysUntilItIsDestroyed()
        {
            Boot(1f);
            var views = Get<IViewManagerService>();
            Assert.Null(views.GetOnly<LoadingView>());

            // Get creates the loading view, while GetOnly above returned null without creating
            // one.
            var loading = views.Get<LoadingView>();
            Frames(1f);

            Assert.Same(loading, views.Get<LoadingView>());
            Assert.True(loading.gameObject.activeInHierarchy);
            Assert.True(views.Destroy<LoadingView>());
            Frames(0.1f);

            Assert.True(loading == null);
            Assert.Null(views.GetOnly<LoadingView>());
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
