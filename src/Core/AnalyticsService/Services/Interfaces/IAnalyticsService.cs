/*
 * Holds a set of analytics adapters. Add and remove report their result as a bool, and the generic
 * forms need a type with a parameterless constructor.
 */
namespace Assets.Core.AnalyticsService.Services.Interfaces
{
    public interface IAnalyticsService
    {
        /// <summary>
        /// Passes each call on to every registered adapter.
        /// </summary>
        IAnalyticsAdapter Router { get; }

        bool AddAdapter<T>() where T : IAnalyticsAdapter, new();
        bool AddAdapter(IAnalyticsAdapter adapter);
        bool RemoveAdapter<T>() where T : IAnalyticsAdapter, new();
        bool RemoveAdapter(IAnalyticsAdapter adapter);
        T GetAdapter<T>() where T : IAnalyticsAdapter, new();
        IAnalyticsAdapter[] GetAdapters();
    }
}
