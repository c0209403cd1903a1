/*
 * Loads a JSON text asset from Resources once, on first use of Instance, and answers key lookups
 * from it. The constructor reads the asset at StringPool.ResourcePath() and deserializes it into
 * Info. If the asset is absent, it logs an error and leaves info null. Each getter then returns
 * StringPool.EmptyValue() in place of a field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using App.Strings;

namespace Telnoza.Game.SDK
{
    public class LocalData
    {
        [Serializable]
        public class Info
        {
            /// <summary>
            /// Short JSON names map to these fields: "i" fills SignKey, "e" fills SecretKey and
            /// "e2" fills SecretKey2. map has no attribute, so it binds to the JSON property "map".
            /// </summary>
            [JsonProperty("i")]
            public string SignKey;
            [JsonProperty("e")]
            public string SecretKey;
            [JsonProperty("e2")]
            public string SecretKey2;
            public Dictionary<string, string> map;
        }
        private Info info;
        private static LocalData _instance;
        private static object _lock = new object();
        public static LocalData Instance
        {
            get
            {
                // The lock makes concurrent first calls construct only one instance.
                lock (_lock)
                {
                    if (_instance == null)
                        _instance = new LocalData();
                }
                return _instance;
            }
        }
        private LocalData()
        {
            // A missing asset, or one that is not a TextAsset, makes the cast give null.
            var localFile = Resources.Load(StringPool.ResourcePath()) as TextAsset;
            if (localFile == null || localFile.text == null)
            {
                Debug.LogError(StringPool.LoadErrorMessage());
                return;
            }
            info = JsonConvert.DeserializeObject<Info>(localFile.text);
        }

        public string GetI()
        {
            if (info != null)
                return info.SignKey;
            else
                return StringPool.EmptyValue();
        }
        public string GetE()
        {
            if (info != null)
                return info.SecretKey;
            else
                return StringPool.EmptyValue();
        }
        public string GetE2()
        {
            if (info != null)
                return info.SecretKey2;
            else
                return StringPool.EmptyValue();
        }
        public string GetR(string index)
        {
            // An index absent from map throws KeyNotFoundException. JSON without a "map" property
            // leaves map null, and this line then throws NullReferenceException.
            if (info != null)
                return info.map[index];
            else
                return StringPool.EmptyValue();
        }
    }
}
