/*
 * Push notification service. Init takes an app id and an auto-prompt flag, Prompt returns a bool
 * promise, and tags are sent as key-value pairs or deleted by key.
 */
using System.Collections.Generic;
using Assets.StrangeIoC.scripts.strange.extensions.promise.api;

namespace Assets.Core.OneSignalService.Services.Interfaces
{
    public interface IOneSignalService
    {
        string PlayerId { get; }
        string Token { get; }
        bool IsPromptable { get; }
        bool IsAuthorized { get; }
        void Init(string appId, bool autoPrompt = true);
        IPromise<bool> Prompt();
        void SendTags(Dictionary<string, string> tags);
        void DeleteTags(List<string> tags);
    }
}
