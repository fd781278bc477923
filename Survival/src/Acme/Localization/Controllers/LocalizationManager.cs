using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Acme.Localization.Controllers
{
    /// <summary>
    /// Texts by table and key from the Localization asset; a missing text shows as its key.
    /// </summary>
    public class LocalizationManager
    {
        private readonly Dictionary<string, Dictionary<string, string>> _tables;

        public LocalizationManager()
        {
            string json = Resources.Load<TextAsset>("Localization").text;
            _tables = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(json);
        }

        public string Get(string table, string key)
        {
            return _tables.TryGetValue(table, out var texts) && texts.TryGetValue(key, out string text) ? text : key;
        }
    }
}
