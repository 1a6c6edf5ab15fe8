/*
 * Shares text, an image file, a link and a subject through the NativeShare plugin; the texture
 * overload writes the image to disk first and then shares its path.
 */
using System.IO;
using UnityEngine;
using Assets.StrangeIoC.scripts.strange.extensions.context.api;
using Assets.Plugins;
using Assets.Core.ShareService.Services.Interfaces;

namespace Assets.Core.ShareService.Services
{
    public class NativeShareService : IShareService
    {
        public void Share(string text, string imagePath = "", string url = "", string subject = "")
        {
            NativeShare.Share(text, imagePath, url, subject);
        }

        public void Share(string text, Texture2D texture, string url = "", string subject = "")
        {
            // Uses one fixed file name, so each texture share overwrites the previous screenshot
            // file.
            string imagePath = Application.persistentDataPath + "/screenshot.png";
            File.WriteAllBytes(imagePath, texture.EncodeToPNG());

            Share(text, imagePath, url, subject);
        }
    }
}
