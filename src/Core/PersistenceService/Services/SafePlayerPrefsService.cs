/*
 * Stores values in PlayerPrefs under an "s" key prefix, so the raw entries don't show the plain
 * values: ints are shifted by a fixed offset and strings are stored as Base64 of their UTF-8
 * bytes. Floats are stored unchanged, and booleans go through the int path. Getters undo the
 * encoding only when the value read differs from the supplied default.
 */
using System;
using System.Text;
using Assets.Core.PersistenceService.Services.Interfaces;
using UnityEngine;

namespace Assets.Core.PersistenceService.Services
{
    public class SafePlayerPrefsService : IPersistenceService
    {
        /* Constants */
        private const int Offset = 651894;

        /* Interface */
        public float GetFloat(string key, float defaultValue)
        {
            return PlayerPrefs.GetFloat("s" + key, defaultValue);
        }

        public void SetFloat(string key, float value)
        {
            PlayerPrefs.SetFloat("s" + key, value);
        }

        public int GetInt(string key, int defaultValue)
        {
            int value = PlayerPrefs.GetInt("s" + key, defaultValue);
            // A missing key yields the default, which is returned unshifted. Example:
            // SetInt("lives", 3) stores 651897 under "slives", and GetInt("lives", 0) reads that
            // and returns 3.
            if (value != defaultValue)
            {
                value -= Offset;
            }
            return value;
        }

        public void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt("s" + key, value + Offset);
        }

        public string GetString(string key, string defaultValue)
        {
            string value = PlayerPrefs.GetString("s" + key, defaultValue);
            if (value != defaultValue)
            {
                byte[] bytes = null;
                try
                {
                    // A stored value that isn't valid Base64 is returned as stored.
                    bytes = Convert.FromBase64String(value);
                }
                catch (Exception e)
                {
                    bytes = null;
                }

                if (bytes != null)
                {
                    value = Encoding.UTF8.GetString(bytes);
                }
            }
            return value;
        }

        public void SetString(string key, string value)
        {
            byte[] bytes = null;
            try
            {
                bytes = Encoding.UTF8.GetBytes(value);
            }
            catch (Exception e)
            {
                bytes = null;
            }

            // If encoding throws, the raw value is stored instead.
            string base64 = bytes != null ? Convert.ToBase64String(bytes) : value;
            PlayerPrefs.SetString("s" + key, base64);
        }

        public bool GetBool(string key, bool defaultValue)
        {
            // SetBool(true) stores 1 + Offset, which reads back as 1; a missing key returns the
            // default 1 or 0 unshifted.
            return GetInt(key, defaultValue ? 1 : 0) == 1;
        }

        public void SetBool(string key, bool value)
        {
            SetInt(key, value ? 1 : 0);
        }

        public bool HasKey(string key)
        {
            return PlayerPrefs.HasKey("s" + key);
        }

        public void DeleteAll()
        {
            // Clears every PlayerPrefs entry, not only the "s"-prefixed ones.
            PlayerPrefs.DeleteAll();
        }

        public void DeleteKey(string key)
        {
            PlayerPrefs.DeleteKey("s" + key);
        }

        public void Save()
        {
            PlayerPrefs.Save();
        }
    }
}
