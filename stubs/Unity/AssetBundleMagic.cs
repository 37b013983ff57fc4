// Stand-in for the AssetBundleMagic plug-in (namespace Jacovone): a bundle is a folder under BundlesBaseUrl
// whose files are the bundle's text assets; downloads finish on the next frame.
using System;
using System.IO;
using UnityEngine;

namespace Jacovone.AssetBundleMagic
{
    public class AssetBundleMagic
    {
        public class Progress
        {
            internal bool done;
            public float GetProgress() => done ? 1f : 0f;
        }

        public static AssetBundleMagic Instance { get; } = new AssetBundleMagic();

        public string BundlesBaseUrl;

        private static string Folder(string bundleName)
        {
            string url = Instance.BundlesBaseUrl ?? "";
            string root = url.StartsWith("file://") ? new Uri(url).LocalPath : url;
            return Path.Combine(root, bundleName);
        }

        public static void DownloadVersions(Action<string> versionsDownloaded, Action<string> error, bool checkOnly)
        {
            Player.RunLater(() =>
            {
                if (Directory.Exists(Folder("")))
                {
                    versionsDownloaded("{}");
                }
                else
                {
                    error("versions not found at " + Instance.BundlesBaseUrl);
                }
            });
        }

        public static Progress DownloadUpdatedBundle(string bundleName, Action<float> progress, Action<AssetBundle> bundleDownloaded, Action<string> error, bool cache) =>
            DownloadBundle(bundleName, bundleDownloaded, error, cache);

        public static Progress DownloadBundle(string bundleName, Action<AssetBundle> bundleDownloaded, Action<string> error, bool cache)
        {
            var p = new Progress();
            Player.RunLater(() =>
            {
                string folder = Folder(bundleName);
                if (Directory.Exists(folder))
                {
                    p.done = true;
                    bundleDownloaded(new AssetBundle { name = bundleName, folder = folder });
                }
                else
                {
                    error("bundle not found: " + bundleName);
                }
            });
            return p;
        }

        public static void UnloadBundle(string bundleName, bool unloadAllLoadedObjects)
        {
        }
    }
}
