// Stand-in for the Unity engine's WWW download and its asset bundles. file:// addresses are read
// from disk and http(s):// ones downloaded. A bundle is this stand-in's own plain JSON format:
// { "AssetName": { "ComponentType": { "field": value, ... }, ... }, ... }.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Fetches the whole address when made, so it is done at once.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public readonly string error;
        public readonly byte[] bytes;
        public readonly bool isDone = true;

        public WWW(string url)
        {
            try
            {
                if (url.StartsWith("file://"))
                    bytes = File.ReadAllBytes(url.Substring("file://".Length));
                else if (url.StartsWith("http://") || url.StartsWith("https://"))
                    bytes = client.GetByteArrayAsync(url).GetAwaiter().GetResult();
                else
                    error = "unsupported URL: " + url;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        /// <summary>Null, as in the engine, when the bytes are no bundle.</summary>
        public AssetBundle assetBundle => bytes == null ? null : AssetBundle.Read(bytes);
    }

    public class AssetBundle
    {
        JsonElement assets;

        internal static AssetBundle Read(byte[] bytes)
        {
            try
            {
                var bundle = new AssetBundle { assets = JsonDocument.Parse(bytes).RootElement };
                return bundle.assets.ValueKind == JsonValueKind.Object ? bundle : null;
            }
            catch (JsonException)
            {
                Debug.Log("the data is not an asset bundle");
                return null;
            }
        }

        /// <summary>An inactive object with the asset's components and their field values.</summary>
        public T LoadAsset<T>(string name) where T : Object
        {
            if (!assets.TryGetProperty(name, out JsonElement asset))
                return null;
            var obj = new GameObject(name);
            obj.SetActive(false);
            var options = new JsonSerializerOptions { IncludeFields = true };
            foreach (JsonProperty part in asset.EnumerateObject())
            {
                Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(part.Name)).First(t => t != null);
                Component component = obj.AddComponent(type);
                foreach (JsonProperty field in part.Value.EnumerateObject())
                {
                    var info = type.GetField(field.Name);
                    info.SetValue(component, field.Value.Deserialize(info.FieldType, options));
                }
            }
            return obj as T;
        }
    }
}
