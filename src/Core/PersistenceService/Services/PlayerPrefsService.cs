/*
 * Stores values directly in PlayerPrefs, adding an underscore to the front of every key, so
 * "score" is saved as "_score"; this keeps its entries apart from the service that uses the "s"
 * prefix. Booleans are stored as the ints 1 and 0.
 */
using Assets.Core.PersistenceService.Services.Interfaces;
using UnityEngine;

namespace Assets.Core.PersistenceService.Services
{
    public class PlayerPrefsService : IPersistenceService
    {
        public float GetFloat(string key, float defaultValue)
        {
            return PlayerPrefs.GetFloat('_' + key, defaultValue);
        }

        public void SetFloat(string key, float value)
        {
            PlayerPrefs.SetFloat('_' + key, value);
        }

        public int GetInt(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt('_' + key, defaultValue);
        }

        public void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt('_' + key, value);
        }

        public string GetString(string key, string defaultValue)
        {
            return PlayerPrefs.GetString('_' + key, defaultValue);
        }

        public void SetString(string key, string value)
        {
            PlayerPrefs.SetString('_' + key, value);
        }

        public bool GetBool(string key, bool defaultValue)
        {
            // Any stored int other than 1 reads as false.
            return PlayerPrefs.GetInt('_' + key, defaultValue ? 1 : 0) == 1;
        }

        public void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt('_' + key, value ? 1 : 0);
        }

        public bool HasKey(string key)
        {
            return PlayerPrefs.HasKey('_' + key);
        }

        public void DeleteAll()
        {
            // Not limited to underscore keys: clears every PlayerPrefs entry.
            PlayerPrefs.DeleteAll();
        }

        public void DeleteKey(string key)
        {
            PlayerPrefs.DeleteKey('_' + key);
        }

        public void Save()
        {
            PlayerPrefs.Save();
        }
    }
}
