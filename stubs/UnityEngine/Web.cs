// Stand-in for the Unity engine's WWW, WWWForm and AssetBundle: real HTTP requests (form posts,
// text, bytes) and file:// reads; a bundle holds the downloaded bytes and hands out blank
// placeholder assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string name, string value) => fields.Add(new KeyValuePair<string, string>(name, value ?? ""));
        public void AddField(string name, int value) => AddField(name, value.ToString());
        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value))));
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        /// <summary>LoadFromCacheOrDownload's cache: url and version to bytes.</summary>
        internal static readonly Dictionary<string, byte[]> cache = new Dictionary<string, byte[]>();
        readonly Task<byte[]> task;
        readonly string cacheKey;
        AssetBundle bundle;

        public WWW(string url) : this(url, (byte[])null) { }
        public WWW(string url, WWWForm form) : this(url, form.data) { }
        public WWW(string url, byte[] postData)
        {
            this.url = url;
            task = Fetch(url, postData);
        }
        WWW(string url, string cacheKey, byte[] cached)
        {
            this.url = url;
            this.cacheKey = cacheKey;
            task = cached != null ? Task.FromResult(cached) : Fetch(url, null);
        }

        static async Task<byte[]> Fetch(string url, byte[] post)
        {
            if (url.StartsWith("file://")) return await File.ReadAllBytesAsync(new Uri(url).LocalPath);
            HttpResponseMessage r;
            if (post == null) r = await http.GetAsync(url);
            else
            {
                var content = new ByteArrayContent(post);
                content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
                r = await http.PostAsync(url, content);
            }
            var bytes = await r.Content.ReadAsByteArrayAsync();
            if (!r.IsSuccessStatusCode) throw new HttpRequestException((int)r.StatusCode + " " + r.ReasonPhrase);
            return bytes;
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            // The cache lives only in memory for this process; Unity keeps downloaded bundles on
            // disk across runs.
            string key = url + "#" + version;
            return new WWW(url, key, cache.TryGetValue(key, out var b) ? b : null);
        }

        public string url { get; }
        public bool isDone => task.IsCompleted;
        public override bool keepWaiting => !isDone;
        /// <summary>
        /// Stays at 0.5 until done; Unity reports the fraction downloaded.
        /// </summary>
        public float progress => isDone ? 1 : 0.5f;
        public string error => task.IsFaulted ? (task.Exception.InnerException ?? task.Exception).Message : task.IsCanceled ? "timed out" : null;
        public byte[] bytes => task.IsCompletedSuccessfully ? task.Result : new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
        public AssetBundle assetBundle
        {
            get
            {
                if (!task.IsCompletedSuccessfully) return null;
                if (cacheKey != null) cache[cacheKey] = task.Result;
                return bundle ??= new AssetBundle { name = url, bytes = task.Result };
            }
        }
        public void Dispose() { }
    }

    public class AssetBundle : Object
    {
        internal byte[] bytes;
        readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        Object Get(string name, Type type)
        {
            if (!assets.TryGetValue(name, out var o) || o == null)
                o = assets[name] = Engine.Prefab(() => Engine.Blank(type ?? typeof(GameObject), name) as GameObject) ?? Engine.Blank(type, name);
            return o;
        }
        public Object mainAsset => Get(name.Split('/').Last().Split('.')[0], typeof(GameObject));
        public Object Load(string name) => Get(name, null);
        public Object Load(string name, Type type) => Get(name, type);
        public Object[] LoadAll() => assets.Values.Append(mainAsset).Distinct().ToArray();
        /// <summary>
        /// Does nothing; Unity unloads the bundle, and with true also the objects loaded from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
