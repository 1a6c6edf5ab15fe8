/*
 * Shares text with an optional image, given as a file path or a texture, plus an optional URL and
 * subject.
 */
using UnityEngine;

namespace Assets.Core.ShareService.Services.Interfaces
{
    public interface IShareService
    {
        void Share(string text, string imagePath = "", string url = "", string subject = "");
        void Share(string text, Texture2D texture, string url = "", string subject = "");
    }
}
