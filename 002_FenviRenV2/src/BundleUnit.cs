using FenviRenV2.Engine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads assets by their asset path ("Assets/Res/Txt/apidef.json") from asset bundles kept under
/// StreamingAssets/bundles, one bundle a folder of Assets/Res, named after that folder.
/// </summary>
public static class BundleUnit
{
    public static Dictionary<string, AssetBundle> loadedBundles = new Dictionary<string, AssetBundle>();

    public static string bundleRoot;

    public static void Init()
    {
        bundleRoot = Application.streamingAssetsPath + "/bundles/";
        loadedBundles.Clear();
    }

    /// <summary>The bundle that holds an asset: its folder under Assets/Res, lower case ("Assets/Res/Txt/cn/tips.json" → "txt/cn").</summary>
    public static string GetBundleNames(string path)
    {
        string dir = Path.GetDirectoryName(path.Replace('\\', '/')).Replace('\\', '/');
        if (dir.StartsWith("Assets/Res/"))
        {
            dir = dir.Substring("Assets/Res/".Length);
        }
        return dir.ToLowerInvariant();
    }

    static string BundleFile(string name)
    {
        if (bundleRoot == null)
        {
            Init();
        }
        return bundleRoot + name;
    }

    static AssetBundle GetBundle(string path)
    {
        string name = GetBundleNames(path);
        AssetBundle ab;
        if (!loadedBundles.TryGetValue(name, out ab))
        {
            ab = AssetBundle.LoadFromFile(BundleFile(name));
            loadedBundles[name] = ab;
        }
        return ab;
    }

    public static T LoadBundle<T>(string path) where T : Object
    {
        return GetBundle(path).LoadAsset<T>(path);
    }

    /// <summary>Loads the bundle of an asset without blocking; it is in loadedBundles when the request is done.</summary>
    public static IEnumerator LoadBundleRequest(string path)
    {
        string name = GetBundleNames(path);
        if (!loadedBundles.ContainsKey(name))
        {
            AssetBundleCreateRequest request = AssetBundle.LoadFromFileAsync(BundleFile(name));
            yield return request;
            loadedBundles[name] = request.assetBundle;
        }
    }

    /// <summary>Loads the bundle of the sprite atlases for the picture quality in use (TreatManager.currentAtlas).</summary>
    public static IEnumerator LoadAtlasAnsync()
    {
        yield return LoadBundleRequest("Assets/Res/Atlas/" + TreatManager.currentAtlas + "/atlas.spriteatlas");
    }

    public static void UnLoadBundleWithBundleName(string name)
    {
        AssetBundle ab;
        if (name != null && loadedBundles.TryGetValue(name, out ab))
        {
            ab.Unload(false);
            loadedBundles.Remove(name);
        }
    }
}
