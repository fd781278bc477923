/*
 * Stores named objects as JSON strings in one dictionary. The dictionary is read once from the
 * save file at construction and written back whole by Save. Each value is JSON inside the outer
 * JSON.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Acme.Cloud.DataService.Interfaces;
using UnityEngine;

namespace Acme.Cloud.DataService
{
    /// <summary>
    /// Keeps the saved objects as JSON in one file under the persistent data folder; Save writes the file.
    /// </summary>
    public class FileDataService : IDataService
    {
        private readonly string _file = Path.Combine(Application.persistentDataPath, "save.json");
        private readonly Dictionary<string, string> _values;

        public FileDataService()
        {
            // The file is read only here, so later edits to it on disk are not seen.
            _values = File.Exists(_file)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(_file))
                : new Dictionary<string, string>();
        }

        public bool Has(string key)
        {
            return _values.ContainsKey(key);
        }

        public T GetObject<T>(string key)
        {
            // A missing key throws KeyNotFoundException, so callers check Has first.
            return JsonUtility.FromJson<T>(_values[key]);
        }

        public void SetObject(string key, object value)
        {
            // This overwrites any earlier value. Nothing reaches disk until Save.
            _values[key] = JsonUtility.ToJson(value);
        }

        public void Save()
        {
            // The folder is created first so writing works on a fresh install.
            Directory.CreateDirectory(Path.GetDirectoryName(_file));
            File.WriteAllText(_file, JsonSerializer.Serialize(_values));
        }
    }
}
