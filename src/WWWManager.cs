// Downloads a URL and hands the finished WWW to whoever listens on _OnHttpRequest.
using UnityEngine;
using System.Collections;

public class WWWManager : MonoBehaviour
{
	public delegate void OnHttpRequest(WWW www);
	public event OnHttpRequest _OnHttpRequest;

	static WWWManager _instance;
	public static WWWManager Instance {
		// Only this getter sets _instance, so the first call always creates a new GameObject that
		// is kept across scene loads.
		get {
			if (_instance == null) {
				GameObject go = new GameObject("WWWManager");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<WWWManager>();
			}
			return _instance;
		}
	}

	public IEnumerator RequestURL(string url)
	{
		WWW www = new WWW(url);
		yield return www;

		if (!string.IsNullOrEmpty(www.error))
			Debug.Log("[WWWManager] " + url + " : " + www.error);

		if (_OnHttpRequest != null)
			_OnHttpRequest(www);
	}
}
