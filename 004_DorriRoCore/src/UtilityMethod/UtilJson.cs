using Newtonsoft.Json;

namespace DorriRo.Core.UtilityMethod
{
    public static class UtilJson
    {
        /// <summary>
        /// The object as JSON; null gives "null".
        /// </summary>
        public static string ConvertToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
