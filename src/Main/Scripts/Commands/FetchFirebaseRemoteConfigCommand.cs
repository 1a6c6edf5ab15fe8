/*
 * Loads remote config from Firebase and copies the per-level ice and concrete tile percentages
 * into the application model. Execute retains the command and starts a fetch. OnFetchComplete runs
 * on the synchronization context captured in Execute and activates the fetched values only when
 * the fetch succeeded. It then rebuilds both tables from their prefixed keys and releases the
 * command. After a failed fetch the tables are still rebuilt, from whatever values Remote Config
 * already holds.
 */
using System.Linq;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Services;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Firebase.RemoteConfig;

namespace Assets.Main.Scripts.Commands
{
    internal class FetchFirebaseRemoteConfigCommand : Command
    {
        public FetchFirebaseRemoteConfigCommand()
        {
        }

        [Inject]
        public IApplicationModel ApplicationModel { get; set; }

        public override void Execute()
        {
            // Keeps the command alive after Execute returns, until Release in OnFetchComplete.
            Retain();

            // A zero cache expiration asks for fresh values instead of cached ones.
            FirebaseRemoteConfig.FetchAsync(System.TimeSpan.Zero).ContinueWith(OnFetchComplete,
                System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void OnFetchComplete(System.Threading.Tasks.Task task)
        {
            if (task.IsCompleted && !task.IsFaulted && !task.IsCanceled) FirebaseRemoteConfig.ActivateFetched();

            var iceKeys = FirebaseRemoteConfig.GetKeysByPrefix(FirebaseConstants.RemoteConfig.Ice.Prefix);
            // The ice table is cleared only when at least one ice key exists, so an empty result
            // keeps the previous percentages.
            if (iceKeys != null && iceKeys.Any())
            {
                ApplicationModel.IceTilePercentages.Clear();
                foreach (var key in iceKeys)
                {
                    // Keys must start with the prefix, while Replace below removes every
                    // occurrence of it, not only the leading one.
                    if (key.IndexOf(FirebaseConstants.RemoteConfig.Ice.Prefix,
                            System.StringComparison.Ordinal) != 0) continue;

                    var id = key.Replace(FirebaseConstants.RemoteConfig.Ice.Prefix, string.Empty);
                    var level = -1;

                    if (!int.TryParse(id, out level)) level = -1;

                    // The suffix must parse as a non-negative integer: a suffix of 12 gives level
                    // 12, while -3 or abc are skipped.
                    if (level > -1)
                    {
                        // Removing before adding lets a later key replace an earlier one for the
                        // same level, as when suffixes 7 and 07 both parse to 7.
                        ApplicationModel.IceTilePercentages.Remove(level);
                        ApplicationModel.IceTilePercentages.Add(level, FirebaseRemoteConfig.GetValue(key).IntValue());
                    }
                }
            }

            var concreteKeys = FirebaseRemoteConfig.GetKeysByPrefix(FirebaseConstants.RemoteConfig.Concrete.Prefix);
            // Concrete keys follow the same rules as the ice keys above and fill their own table.
            if (concreteKeys != null && concreteKeys.Any())
            {
                ApplicationModel.ConcreteTilePercentages.Clear();
                foreach (var key in concreteKeys)
                {
                    if (key.IndexOf(FirebaseConstants.RemoteConfig.Concrete.Prefix,
                            System.StringComparison.Ordinal) != 0) continue;

                    var id = key.Replace(FirebaseConstants.RemoteConfig.Concrete.Prefix, string.Empty);
                    var level = -1;

                    if (!int.TryParse(id, out level)) level = -1;

                    if (level > -1)
                    {
                        ApplicationModel.ConcreteTilePercentages.Remove(level);
                        ApplicationModel.ConcreteTilePercentages.Add(level, FirebaseRemoteConfig.GetValue(key).IntValue());
                    }
                }
            }

            // Reached on every path, including after a failed fetch.
            Release();
        }
    }
}
