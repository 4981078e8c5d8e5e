/*
 * Shows the splash for at least a second, waits each frame until DataManager's progress text reads
 * "COMPLETE", fades the black image in, then loads scene 1 asynchronously.
 */
using UnityEngine;
using System.Collections;

public class SplashManager : MonoBehaviour {

	public UnityEngine.UI.Image _splash;
	public UnityEngine.UI.Image _bgblack;

	// Use this for initialization
	IEnumerator Start () {
        Debug.Log("SplashManager");
		yield return new WaitForSeconds (1f);
		while (DataManager.Instance.ShowProgress.text.CompareTo("COMPLETE") != 0) {
			yield return new WaitForEndOfFrame ();
		}

		// Runs alongside this coroutine, and the one-second wait below covers its half-second
		// fade.
		StartCoroutine (UtilFuncs.ImageFadeTo(_bgblack, 1f, 0.5f));
		
		yield return new WaitForSeconds (1f);

		AsyncOperation async = Application.LoadLevelAsync(1);
		
		while( !async.isDone ) {
			yield return new WaitForEndOfFrame();
		}
	}
}
