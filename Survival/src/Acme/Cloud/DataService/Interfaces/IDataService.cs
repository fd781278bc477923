/*
 * Stores, loads and saves objects by string key.
 */
namespace Acme.Cloud.DataService.Interfaces
{
    public interface IDataService
    {
        bool Has(string key);
        T GetObject<T>(string key);
        void SetObject(string key, object value);
        void Save();
    }
}
