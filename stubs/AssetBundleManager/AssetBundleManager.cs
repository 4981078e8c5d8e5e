// Stands in for Unity's AssetBundleManager sample (BaseLoader, AssetBundleManager, AssetBundleLoadAssetOperation): no bundles; a load gives a blank AudioClip named after the asset.
using System;
using System.Collections;
using UnityEngine;

public class BaseLoader : MonoBehaviour
{
	protected IEnumerator Initialize()
	{
		DontDestroyOnLoad(gameObject);
		Console.WriteLine("[AssetBundleManager] Initialize");
		yield return null;
	}
}

public class AssetBundleManager
{
	/// <summary>
	/// Ignores the bundle and type and always returns a blank AudioClip, unlike the sample, which
	/// loads the asset.
	/// </summary>
	public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, Type type)
	{
		Console.WriteLine("[AssetBundleManager] LoadAssetAsync " + assetBundleName + "/" + assetName);
		return new AssetBundleLoadAssetOperation(new AudioClip { name = assetName });
	}

	public static void UnloadAssetBundle(string assetBundleName)
	{
		Console.WriteLine("[AssetBundleManager] UnloadAssetBundle " + assetBundleName);
	}
}

public class AssetBundleLoadAssetOperation : IEnumerator
{
	UnityEngine.Object _asset;

	public AssetBundleLoadAssetOperation(UnityEngine.Object asset)
	{
		_asset = asset;
	}

	public object Current { get { return null; } }
	public bool MoveNext() { return false; }
	public void Reset() { }

	public T GetAsset<T>() where T : UnityEngine.Object
	{
		return _asset as T;
	}
}
