/*
 * Records and checks a one-time marker in local settings saying app data has been set up; the
 * marker's stored value is its own key string.
 */
using System;

namespace MIRIVO.Cross.CommonLib.AppData
{
    public static class EstablishedAppDataHelper
    {
        private const string _key = "EstablishedAppDataHelper\\AppDataEstablish";

        public static bool CheckIsEstablished()
        {
            try
            {
                // When the key was never written the indexer gives null, ToString throws, and the
                // catch turns that into false.
                if (Windows.Storage.ApplicationData.Current.LocalSettings.Values[_key].ToString() == _key)
                {
                    return true;
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        public static void EstablishAppData()
        {
            try
            {
                Windows.Storage.ApplicationData.Current.LocalSettings.Values[_key] = _key;
            }
            catch (Exception)
            {
            }
        }
    }
}
