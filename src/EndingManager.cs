/*
 * Plays the ending scene as a chain of timed coroutines. Start fades a white overlay out and
 * triggers the character animation, which half a second later starts a two-second camera pan and
 * zoom. EventEndingEnd, called from outside this class, fills in the ending texts and runs Ending.
 * Ending steps through image fades, four staged dialogue lines, a dark overlay, the end image and
 * the help text, then reveals the button that loads scene index 2. Each step waits for its fade
 * time plus a pause before the next one begins.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EndingManager : MonoBehaviour {

    public Camera _camera;

    public Animator _elise;

    public Image _whiteBG;
    public Image _whiteBG2;
    public Image _endingImage;
    public Text[] _endingText;
    public Image _endingImage2;
    public Image _endingBlack;
    public Image _endingFin;

    public Text _endingInfinityHelp;
    public GameObject _goInfinityButton;

	// Use this for initialization
	void Start () {
        Debug.Log("Ending Game");

        // The interstitial ad is only loaded when AdUtils reports that ads have not been removed.
        if (AdUtils.getIsRemoveAd() == false) {
            AdUtils.loadInterstitialAdBetweenScreens(this.gameObject.name);
        }

        StartCoroutine(UtilFuncs.ImageFadeTo(_whiteBG, 0f, 1.5f));
        StartCoroutine("EliseAnimationStart");
    }

    IEnumerator EliseAnimationStart() {
        //elise animation - stand up
        _elise.SetTrigger("Play");
        yield return new WaitForSeconds(0.5f);

        //camera control - camera move
        StartCoroutine("CameraZoomIn");
    }

    public void EventEndingEnd() {
        _endingInfinityHelp.text = LocalTextData.GetLocalText("TEXT_STAGE_INFINITY_START", DataManager.Instance._languageKey);
        //texts init
        for(int i=0; i<_endingText.Length; i++) {
            // Text keys are 1-based, so element 0 gets TEXT_DIALOGUE_ENDING_1. Alpha starts at 0
            // so EndingTalk can fade each line in. EndingTalk reads indices 0 to 3, so the array
            // needs at least four entries.
            _endingText[i].text = LocalTextData.GetLocalText("TEXT_DIALOGUE_ENDING_" + (i+1), DataManager.Instance._languageKey);
            _endingText[i].color = new Color(1f, 1f, 1f, 0f);
            _endingText[i].gameObject.SetActive(true);
        }

        StartCoroutine("Ending");
    }

    /// <summary>
    /// Each yield on StartCoroutine waits until that child coroutine finishes, so the steps run
    /// strictly one after another.
    /// </summary>
    IEnumerator Ending() {
        yield return new WaitForSeconds(0.5f);

        //bg fade in
        yield return StartCoroutine("FadeInEndingImage", 1f);
        
        //texts fade in
        yield return StartCoroutine("EndingTalk");
        
        //bg image fade out
        yield return StartCoroutine("FadeOutBG", 1f);

        //fin image fade in
        yield return StartCoroutine("FadeInFin", 2f);

        //help text fade in
        yield return StartCoroutine("FadeInText", 1f);
        
        //show infinity button
        _goInfinityButton.SetActive(true);
    }

    IEnumerator FadeInEndingImage(float time) {
        StartCoroutine(UtilFuncs.ImageFadeTo(_whiteBG2, 1f, 1f));
        // The overlay fade takes 1s, so waiting 1.5s leaves a 0.5s hold before the image fades in.
        yield return new WaitForSeconds(1.5f);

        StartCoroutine(UtilFuncs.ImageFadeTo(_endingImage, 1f, time));
        // With time = 1 this waits 3s: the 1s fade plus 2s on screen.
        yield return new WaitForSeconds(time + 2f);
    }

    IEnumerator EndingTalk() {
        //first text fade in
        StartCoroutine(UtilFuncs.TextFadeTo(_endingText[0], 1f, 0.5f));
        StartCoroutine(UtilFuncs.RectTransformMoveFromLocal(_endingText[0].rectTransform, new Vector2(-75f, 0f), 1f));
        yield return new WaitForSeconds(2.5f);

        //second text fade in
        StartCoroutine(UtilFuncs.TextFadeTo(_endingText[1], 1f, 0.5f));
        // The offset puts this line below the previous one by that line's height plus 25. For
        // example, a height of 40 gives (0, -65).
        StartCoroutine(UtilFuncs.RectTransformMoveToLocal(_endingText[1].rectTransform, 
                            new Vector2(0f, -(_endingText[0].rectTransform.rect.height + 25f)), 1f)
        );
        yield return new WaitForSeconds(2.5f);

        //third text fade in
        StartCoroutine(UtilFuncs.TextFadeTo(_endingText[2], 1f, 0.5f));
        StartCoroutine(UtilFuncs.RectTransformMoveToLocal(_endingText[2].rectTransform, 
                            new Vector2(0f, -(_endingText[1].rectTransform.rect.height + 25f)), 1f)
        );
        yield return new WaitForSeconds(2.5f);

        //fourth text fade in
        StartCoroutine(UtilFuncs.TextFadeTo(_endingText[3], 1f, 0.5f));
        StartCoroutine(UtilFuncs.RectTransformMoveToLocal(_endingText[3].rectTransform, 
                            new Vector2(0f, -(_endingText[2].rectTransform.rect.height + 25f)), 1f)
        );
        // The last line gets a longer 4s pause before the second ending image fades in.
        yield return new WaitForSeconds(4f);

        StartCoroutine(UtilFuncs.ImageFadeTo(_endingImage2, 1f, 1f));
        yield return new WaitForSeconds(3f);
    }

    IEnumerator FadeOutBG(float time) {
        // The black overlay stops at 0.8 alpha, so the scene behind it stays faintly visible.
        StartCoroutine(UtilFuncs.ImageFadeTo(_endingBlack, 0.8f, time));
        yield return new WaitForSeconds(time + 0.3f);
    }

    IEnumerator FadeInFin(float time) {
        StartCoroutine(UtilFuncs.ImageFadeTo(_endingFin, 1f, time));
        yield return new WaitForSeconds(time + 1.5f);
    }

    IEnumerator FadeInText(float time) {
        StartCoroutine(UtilFuncs.TextFadeTo(_endingInfinityHelp, 1f, time));
        yield return new WaitForSeconds(time + 1f);
    }

    public void GoInfinityMode() {
        // The scene with build index 2 loads asynchronously, and the returned operation is not
        // kept.
        Application.LoadLevelAsync(2);
    }

    IEnumerator CameraZoomIn() {
        float startTime = Time.time;
        float progress;

        while(true) {
            // Progress reaches 1 after 2 seconds. At 1 second it is 0.5, giving y = -0.25 and size
            // 2.9. Mathf.Lerp clamps progress, so an overshoot on the last frame lands exactly on
            // -0.5 and 2.2.
            progress = (Time.time - startTime) / 2f;
            
            float yPointer = Mathf.Lerp(0f, -0.5f, progress);
            _camera.transform.localPosition = new Vector3(_camera.transform.localPosition.x, yPointer, -10);
            
            float orthoGraphicSize = Mathf.Lerp(3.6f, 2.2f, progress);
            _camera.orthographicSize = orthoGraphicSize;

            // The loop breaks only after the final position and size are applied, so the camera
            // always ends on the target values.
            if (progress >= 1f) {
                break;
            }
            
            yield return new WaitForEndOfFrame();
        }
    }
}
