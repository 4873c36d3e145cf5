/*
 * Copies a JSON string's values onto an existing object, replacing nested objects and lists
 * instead of merging into them.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace Braravex.SUG
{
    public static class ConfigPatcher
    {
        public static void Patch<T>(T obj, string patch)
        {
            var config = new JsonSerializerSettings
            {
                ObjectCreationHandling = ObjectCreationHandling.Replace
            };

            JsonConvert.PopulateObject(patch, obj, config);
        }
    }
}
