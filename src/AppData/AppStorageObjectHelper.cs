/*
 * Stores an object of any type in the local application settings as a JSON string under a key and
 * reads it back; a missing key, unreadable JSON or a store failure gives default(T) on read and
 * false on write.
 */
using Newtonsoft.Json;

namespace MIRIVO.Cross.CommonLib.AppData
{
    public class AppStorageObjectHelper<T>
    {
        public T ReadObj(string key)
        {
            try
            {
                var localsetting = Windows.Storage.ApplicationData.Current.LocalSettings.Values[key];
                return localsetting == null ? default(T) : JsonConvert.DeserializeObject<T>(localsetting.ToString());
            }
            catch
            {
                return default(T);
            }
        }

        public bool WriteObj(string key, T t)
        {
            try
            {
                Windows.Storage.ApplicationData.Current.LocalSettings.Values[key] = JsonConvert.SerializeObject(t);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
