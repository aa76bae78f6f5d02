using System.IO;
using Newtonsoft.Json;

namespace MIRIVO.Cross.CommonDataLoader
{
    /// <summary>
    /// Reads the JSON data files embedded in this assembly.
    /// </summary>
    public static class JsonHelper
    {
        /// <summary>
        /// Deserializes the embedded resource of that name, e.g.
        /// "MIRIVO.Cross.CommonDataLoader.CommonLib.PlatformList.json".
        /// </summary>
        public static T JsonLoader<T>(string resourceName)
        {
            using (var stream = typeof(JsonHelper).Assembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null)
                {
                    throw new FileNotFoundException("No embedded resource " + resourceName);
                }

                using (var reader = new StreamReader(stream))
                {
                    return JsonConvert.DeserializeObject<T>(reader.ReadToEnd());
                }
            }
        }
    }
}
