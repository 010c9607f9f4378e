// Stand-in for the AssetBundles manager that src/AssetLoader.cs calls. No asset bundles are built for
// this client: the manifest operation has nothing to fetch, and loading an asset from a bundle that is
// not loaded gives no operation (null), as the manager does for an unknown bundle.
using System;
using System.Collections;
using UnityEngine;

namespace AssetBundles
{
    public abstract class AssetBundleLoadOperation : IEnumerator
    {
        public object Current { get { return null; } }
        public bool MoveNext() { return !IsDone(); }
        public void Reset() { }
        public abstract bool IsDone();
    }

    public class AssetBundleLoadManifestOperation : AssetBundleLoadOperation
    {
        public override bool IsDone() { return true; }
    }

    public class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
    {
        readonly UnityEngine.Object asset;
        internal AssetBundleLoadAssetOperation(UnityEngine.Object asset) { this.asset = asset; }
        public override bool IsDone() { return true; }
        public T GetAsset<T>() where T : UnityEngine.Object { return asset as T; }
    }

    public static class AssetBundleManager
    {
        static string baseDownloadingURL;

        public static void SetSourceAssetBundleURL(string absolutePath)
        {
            baseDownloadingURL = absolutePath.EndsWith("/") ? absolutePath : absolutePath + "/";
        }

        public static AssetBundleLoadManifestOperation Initialize()
        {
            Debug.Log("AssetBundleManager: bundles from " + baseDownloadingURL + " (no manifest to load)");
            return new AssetBundleLoadManifestOperation();
        }

        public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, Type type)
        {
            Debug.Log("AssetBundleManager: asset bundle " + assetBundleName + " is not loaded, so " + assetName + " can't be loaded");
            return null;
        }
    }
}
