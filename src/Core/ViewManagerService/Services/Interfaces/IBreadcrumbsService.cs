using UnityEngine;

namespace Assets.Core.ViewManagerService.Services.Interfaces
{
    /// <summary>
    /// The stack of open views. Each mediator adds its view on register and pops it on remove.
    /// </summary>
    public interface IBreadcrumbsService
    {
        /// <summary>
        /// isScreen marks a full screen (MainView, IngameView): it hides the screen below it until
        /// it is popped.
        /// </summary>
        void Add(MonoBehaviour view, bool isScreen);

        void Pop(MonoBehaviour view);

        /// <summary>
        /// The view added last and not yet popped, or null when none is open.
        /// </summary>
        MonoBehaviour GetLast();
    }
}
