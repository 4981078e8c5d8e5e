/*
 * Shows a localized message box that hides itself after three seconds, sizing the box to its text
 * one frame after the text is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TextBoxManager : MonoBehaviour {

	public Image _textBoxImg;
	public Text _text;
	
	public RectTransform _textBoxRectSize;
	public RectTransform _textRectSize;

	public GameObject _textBox;
	
	public ContentSizeFitter _fitter;

	IEnumerator Disappear()
	{
		yield return new WaitForSeconds(3.0f);
		_textBox.SetActive (false);
	}

	public void InitTextBox(string text)
	{
		// Stopping the earlier timer first gives each new message a full three seconds.
		StopCoroutine ("Disappear");
		StartCoroutine ("Disappear");

		_textBox.SetActive (true);
		// Both stay transparent until SizeFit has resized the box, so it never appears at its old
		// size.
		_textBoxImg.color = new Color(1,1,1,0);
		_text.color = new Color(1,1,1,0);

		_text.text = LocalTextData.GetLocalText (text, DataManager.Instance._languageKey);

		StartCoroutine ("SizeFit");
	}

	IEnumerator SizeFit()
	{
		// Waiting a frame lets the layout size the text first. The fixed padding then turns a
		// 200×50 text area into a 243.66×91.28 box.
		yield return new WaitForEndOfFrame ();		
		_textBoxRectSize.sizeDelta = new Vector2(_textRectSize.rect.width + 43.66f, _textRectSize.rect.height + 41.28f);
		yield return new WaitForEndOfFrame ();
		_textBoxImg.color = new Color(1,1,1);
		_text.color = new Color(1,1,1);
	}
}
