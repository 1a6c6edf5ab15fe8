namespace Assets.Core.PersistenceService.Services.Interfaces
{
    /// <summary>
    /// Key-value storage of the app's saved state. A missing key reads as the given default.
    /// </summary>
    public interface IPersistenceService
    {
        float GetFloat(string key, float defaultValue = 0f);

        void SetFloat(string key, float value);

        int GetInt(string key, int defaultValue = 0);

        void SetInt(string key, int value);

        string GetString(string key, string defaultValue = "");

        void SetString(string key, string value);

        bool GetBool(string key, bool defaultValue = false);

        void SetBool(string key, bool value);

        bool HasKey(string key);

        void DeleteAll();

        void DeleteKey(string key);

        void Save();
    }
}
