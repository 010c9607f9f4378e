/*
 * Loads a prefab from an asset bundle and instantiates it. The Start coroutine sets the bundle
 * manager's source URL (test or live) and then initializes the manager. DownloadAsset runs
 * InstantiateGameObjectAsync, which loads the asset, instantiates it and passes the new instance
 * to onDownloadSuccess. Awake stores the static Instance so other code can start DownloadAsset as
 * a coroutine on it.
 */
using UnityEngine;
using System.Collections;
using AssetBundles;
using UnityEngine.UI;

public class AssetLoader : MonoBehaviour
{
    public static AssetLoader Instance;
    public System.Action<GameObject> onDownloadSuccess;
    public string url;
    public string testUrl;
    public bool testBuild;
    public int version = 1;
    public string assetBundleName;
    public string assetName;
    public Text infoText;
    private AssetBundle bundle;

    IEnumerator Start()
    {
        yield return StartCoroutine(Initialize());
    }

    protected IEnumerator Initialize()
    {
        // Don't destroy this gameObject as we depend on it to run the loading script.
        DontDestroyOnLoad(gameObject);

        InitializeSourceURL();

        // A null request means there is nothing to wait for, so the coroutine ends without
        // yielding.
        var request = AssetBundleManager.Initialize();
        if (request != null)
        {
            yield return StartCoroutine(request);

        }
    }
    protected IEnumerator InstantiateGameObjectAsync(string assetBundleName, string assetName)
    {
        // This is simply to get the elapsed time for this phase of AssetLoading.
        float startTime = Time.realtimeSinceStartup;
        
        // Load asset.
        var request = AssetBundleManager.LoadAssetAsync(assetBundleName, assetName, typeof(GameObject));
        // A null request ends the coroutine silently, with no instance, no callback and no timing
        // log.
        if (request == null)
            yield break;
        yield return StartCoroutine(request);

        // Get the asset.
        GameObject prefab = request.GetAsset<GameObject>();

        if (prefab != null)
        {
            // Spawned at (1,1,1) with no rotation; the callback only fires when the prefab
            // actually loaded.
            GameObject go = Instantiate(prefab, new Vector3(1, 1, 1), Quaternion.identity);
            if (onDownloadSuccess != null)
            {
                onDownloadSuccess(go);
            }
        }
        // Calculate and display the elapsed time.
        float elapsedTime = Time.realtimeSinceStartup - startTime;
        // Logs in both outcomes, with "was not" when the prefab came back null.
        Debug.Log(assetName + (prefab == null ? " was not" : " was") + " loaded successfully in " + elapsedTime + " seconds");
    }

    void InitializeSourceURL()
    {
        if (testBuild)
        {
            AssetBundleManager.SetSourceAssetBundleURL(testUrl);
        }
        else
        {
            AssetBundleManager.SetSourceAssetBundleURL(url);
        }
    }

    void Awake()
    {
        
        Instance = this;
    }

    void OnDisable()
    {
        
    }

    public IEnumerator DownloadAsset(string bundleName, string assetname)
    {
        Debug.Log("DownloadAsset");
        
        yield return StartCoroutine(InstantiateGameObjectAsync(bundleName, assetname));
    }
    void OnDestroy()
    {
        
    }
}
