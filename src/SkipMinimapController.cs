/*
 * Drives a horizontally scrolling stage-skip minimap where each button marks a milestone 25 stages
 * after the previous one. Three LineRenderers draw the whole road, the road up to the best score,
 * and the road up to the chosen skip point. Init (skip choice) or InitProcess (progress view) must
 * run first: each calls ButtonInit, which appends to _skipGradeTexts and _btnPos and adds
 * listeners every time it runs. A button click reaches RefreshCost, which stores _skipOrder,
 * updates price and label, and redraws the selection. EventSkip pays for _skipOrder * 25 stages
 * and OnClose leaves without paying; both hide the object and invoke the stored callback with
 * null.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class SkipMinimapController : MonoBehaviour {
	public ScrollRect _scrollRect;

	public LineRenderer _lineRenderer;
	public LineRenderer _clearLineRenderer;
	public LineRenderer _selectedLineRenderer;
	public Button[] _skipGradeButtons;
	/// <summary>
	/// Filled by ButtonInit in button order, so index i always pairs with _skipGradeButtons[i],
	/// including button 0, whose label text is left as authored.
	/// </summary>
	public List<Text> _skipGradeTexts = new List<Text>();
	public GameObject _miniMapObject;

	/// <summary>
	/// Local position of each button, appended in button order by ButtonInit.
	/// </summary>
	private List<Vector3> _btnPos = new List<Vector3>();
	private CallbackDelegate _callback;
	/// <summary>
	/// Number of whole milestones covered by the clamped best score, set by RenderingClearRoad;
	/// SelectedRoad uses it to give buttons past the selection their cleared look again.
	/// InitProcess does not set it.
	/// </summary>
	private int _clearCount;
	/// <summary>
	/// Selected milestone index, written only by RefreshCost; EventSkip charges for and grants
	/// _skipOrder * 25 stages from it.
	/// </summary>
	private int _skipOrder;

	public Text _readyMoney;
	public Text _needsCoin;

	public Text _ok;
	public Text _cancel;
	public Text _onlycancel;
	public Image _dimdBurstBtn;
	public Text _dimdBurstText;
	public Image _dimdBurstCoin;
	public Text _dimdBurstCoinText;
	public Text _needsCoinAlarmText;
	public Animator _needsCoinAlarmAnim;

	public Text _skipHelperText;
	public GameObject _canSkipButtons;
	public GameObject _startButton;

	public Sprite _mapPointLockNormal;
	public Sprite _mapPointStartSelected;
	public Sprite _mapPointUnlockNormal;
	public Sprite _mapPointUnlockPush;
	public Sprite _mapPointOnNormal;
	public Sprite _mapPointOnSelected;

	public GameObject _closeButton;
	public GameObject _currentScoreCursor;
	public Text _currentScoreBestText;

	/// <summary>
	/// Look of the button under a press, saved on pointer down and restored on pointer up; only one
	/// pending press is held at a time.
	/// </summary>
	private Sprite prevImage;
	private Color prevTextColor;
	private bool bFlag = false;

	/// <summary>
	/// Label colors for selected milestones, reached milestones and locked milestones, in that
	/// order.
	/// </summary>
	private Color ColorTextButtonOn = new Color(191 / 255f, 115 / 255f, 8 / 255f);
	private Color ColorTextButtonClear = new Color(105/ 255f, 63/ 255f, 39/ 255f);
	private Color ColorTextButtonLock= new Color(169 / 255f, 117 / 255f, 70 / 255f);

	public GameObject _gradationLeft;
	public GameObject _gradationRight;

	/// <summary>
	/// Shows the left gradation while x is not negative and the right one while x is at most 1;
	/// inside the 0 to 1 range both stay visible, and one hides only when the content is pulled
	/// past that end.
	/// </summary>
	public void OnValueChanged(Vector2 position) {
		if (position.x >= 0)
			_gradationLeft.SetActive(true);
		else
			_gradationLeft.SetActive(false);

		if (position.x <= 1)
			_gradationRight.SetActive(true);
		else
			_gradationRight.SetActive(false);
	}

	/// <summary>
	/// Cost is order * 25 stages times the price multiplier, truncated to int: order 2 with
	/// multiplier 1.5 gives 50 * 1.5 = 75. When the cost exceeds the coins, the boost button, its
	/// label and its coin icon are dimmed but not disabled, since EventSkip repeats the check.
	/// </summary>
	void RefreshCost(int order) {
        float price = DataManager.Instance._gameSettings._stageJumpPriceMult;
        int cost = (int)((order * 25) * price);

        if (cost > DataManager.Instance._coin) {
			_dimdBurstBtn.color = new Color(1, 1, 1, 0.5f);
			_dimdBurstText.color = new Color(0, 0, 0, 0.5f);
			_dimdBurstCoin.color = new Color(1, 1, 1, 0.3f);
			_dimdBurstCoinText.color = new Color(253 / 255f, 247 / 255f, 211 / 255f, 0.3f);
		}
		else {
			_dimdBurstBtn.color = new Color(1, 1, 1, 1f);
			_dimdBurstText.color = new Color(0, 0, 0, 1);
			_dimdBurstCoin.color = new Color(1, 1, 1, 1);
			_dimdBurstCoinText.color = new Color(253 / 255f, 247 / 255f, 211 / 255f, 1);
		}

		_needsCoin.text = string.Format("{0}", cost);
		_skipOrder = order;
		_ok.text = string.Format(LocalTextData.GetLocalText("TEXT_BOOST", DataManager.Instance._languageKey), (_skipOrder * 25));

        SelectedRoad();
	}

	/// <summary>
	/// Listeners are registered with order = i - 1, so order + 1 is the clicked button's own index:
	/// button 3 selects a 75-stage skip.
	/// </summary>
	void OnClickStage(int order) {
		RefreshCost(order + 1);
	}

	/// <summary>
	/// The pressed sprite is applied only to interactable buttons, so locked ones never show
	/// feedback and OnPointUpStage restores nothing for them.
	/// </summary>
	void OnPointDownStage(int order) {
		if (_skipGradeButtons[order + 1].interactable) {
			prevImage = _skipGradeButtons[order + 1].image.sprite;
			prevTextColor = _skipGradeTexts[order + 1].color;

			_skipGradeButtons[order + 1].image.sprite = _mapPointUnlockPush;
			_skipGradeTexts[order + 1].color = ColorTextButtonClear;
		}
	}

	void OnPointUpStage(int order) {
		if (_skipGradeButtons[order + 1].interactable) {
			_skipGradeButtons[order + 1].image.sprite = prevImage;
			_skipGradeTexts[order + 1].color = prevTextColor;
		}
	}

	/// <summary>
	/// Names each button after its stage count (i * 25) and wires buttons 1 and up. Each closure
	/// captures the per-iteration local order rather than i; a for-loop variable is shared, so
	/// capturing i would give every listener its final value.
	/// </summary>
	void ButtonInit() {
		for (int i = 0; i < _skipGradeButtons.Length; i++) {
			_skipGradeButtons[i].name = string.Format("{0}", i * 25);
            if (i != 0) {
				Text text = _skipGradeButtons[i].GetComponentInChildren<Text>();
				_skipGradeTexts.Add(text);

				// Indexing by i works only if the list started empty, so that the text just added
				// sits at index i.
				_skipGradeTexts[i].text = string.Format("{0}", i * 25);
				_skipGradeTexts[i].color = ColorTextButtonLock;
				int order = i - 1;
				_skipGradeButtons[i].onClick.AddListener(() => { OnClickStage(order); });

				// 버튼 이벤트 입력
				EventTrigger eventTrigger = _skipGradeButtons[i].GetComponent<EventTrigger>();
				AddEventTrigger(eventTrigger, EventTriggerType.PointerDown, OnPointDownStage, order);

				AddEventTrigger(eventTrigger, EventTriggerType.PointerUp, OnPointUpStage, order);
			}
			else {
				Text text = _skipGradeButtons[i].GetComponentInChildren<Text>();
				_skipGradeTexts.Add(text);
			}
			_btnPos.Add(_skipGradeButtons[i].transform.localPosition);
		}
	}

	/// <summary>
	/// These forward EventTrigger drag events to the ScrollRect, so a drag that starts on an
	/// element wired to them still scrolls the map.
	/// </summary>
	public void OnBeginDrag(BaseEventData data) {
		PointerEventData pointerData = data as PointerEventData;

		_scrollRect.OnBeginDrag(pointerData);
	}

	public void OnDrag(BaseEventData data) {
		PointerEventData pointerData = data as PointerEventData;

		_scrollRect.OnDrag(pointerData);
	}

	public void OnEndDrag(BaseEventData data) {
		PointerEventData pointerData = data as PointerEventData;

		_scrollRect.OnEndDrag(pointerData);
	}

	/// <summary>
	/// The listener ignores the event data and calls action with the fixed order. The entry is
	/// appended, so triggers already on the component remain.
	/// </summary>
	public void AddEventTrigger(EventTrigger eventTrigger, EventTriggerType eventTriggerType, UnityAction<int> action, int order) {
		EventTrigger.TriggerEvent trigger = new EventTrigger.TriggerEvent();
		trigger.AddListener((value) => { action(order); });
		EventTrigger.Entry entry = new EventTrigger.Entry() { callback = trigger, eventID = eventTriggerType };
		eventTrigger.triggers.Add(entry);
	}

	/// <summary>
	/// Each gap between neighbouring buttons gets 25 vertices at t = (j + 1) / 25, from 0.04 to 1.
	/// Each segment therefore ends exactly on the next button, and button 0 itself is not a vertex.
	/// With 5 buttons: 4 * 25 = 100 vertices.
	/// </summary>
	public void RedneringAllRoad() {
		int num = _skipGradeButtons.Length;

		_lineRenderer.SetVertexCount((num - 1) * 25);
		int index = 0;
		for (int i = 0; i < num - 1; i++) {
			for (int j = 0; j < 25; j++) {
                float x = Mathf.Lerp(_skipGradeButtons[i].transform.localPosition.x, _skipGradeButtons[i + 1].transform.localPosition.x, (j + 1) / 25f);
				float y = Mathf.Lerp(_skipGradeButtons[i].transform.localPosition.y, _skipGradeButtons[i + 1].transform.localPosition.y, (j + 1) / 25f);
				_lineRenderer.SetPosition(index++, new Vector3(x, y, 0));
            }
		}
	}

	/// <summary>
	/// The best score is clamped to the jump maximum and integer-divided by 25, giving the
	/// milestones fully reached. A score of 130 gives 5: buttons 1 to 5 get the unlocked look and
	/// the line has 125 vertices.
	/// </summary>
	public void RenderingClearRoad() {
		int finishOrder = DataManager.Instance._highScore;
		finishOrder =  Mathf.Min( finishOrder, DataManager.Instance._gameSettings._stageJumpMax);

		int num = finishOrder / 25;

		_clearCount = num;

		_clearLineRenderer.SetVertexCount(num * 25);
		int index = 0;
		for (int i = 0; i < num; i++) {

			_skipGradeButtons[i + 1].image.sprite = _mapPointUnlockNormal;
			_skipGradeTexts[i + 1].color = ColorTextButtonClear;

			for (int j = 0; j < 25; j++) {
                float x = Mathf.Lerp(_skipGradeButtons[i].transform.localPosition.x, _skipGradeButtons[i + 1].transform.localPosition.x, (j + 1) / 25f);
                float y = Mathf.Lerp(_skipGradeButtons[i].transform.localPosition.y, _skipGradeButtons[i + 1].transform.localPosition.y, (j + 1) / 25f);
                _clearLineRenderer.SetPosition(index++, new Vector3(x, y, 0));
            }
		}
	}

	/// <summary>
	/// Draws one vertex per stage, so the line stops at the exact score rather than at a milestone.
	/// With a score of 60, two full segments use 50 vertices and 10 more lead into the third; the
	/// cursor sits on the last vertex, at z = -2. A button turns cleared only when its segment's
	/// 25th vertex is drawn. With a score of 0 the cursor stays on button 0.
	/// </summary>
	public void RenderingClearRoadWithCurrentPosition() {
		int finishOrder = DataManager.Instance._highScore;
		finishOrder = Mathf.Min(finishOrder, DataManager.Instance._gameSettings._stageJumpMax);

		int num = finishOrder / 25;

		_clearLineRenderer.SetVertexCount(finishOrder);
		
		Vector2 selectedNode = new Vector2(_skipGradeButtons[0].transform.localPosition.x, _skipGradeButtons[0].transform.localPosition.y);

		int index = 0;
		for (int i = 0; i <= num; i++) {
			for (int j = 0; j < 25; j++) {

				// This break leaves only the inner loop; any later outer iteration breaks at once
				// because index stays at finishOrder.
				if (index == finishOrder)
					break;

				float x = Mathf.Lerp(_skipGradeButtons[i].transform.localPosition.x, _skipGradeButtons[i + 1].transform.localPosition.x, (j + 1) / 25f);
				float y = Mathf.Lerp(_skipGradeButtons[i].transform.localPosition.y, _skipGradeButtons[i + 1].transform.localPosition.y, (j + 1) / 25f);

				if (j == 24) {
					_skipGradeButtons[i + 1].image.sprite = _mapPointUnlockNormal;
					_skipGradeTexts[i + 1].color = ColorTextButtonClear;
				}
				_clearLineRenderer.SetPosition(index++, new Vector3(x, y, 0));
				selectedNode = new Vector2(x, y);
			}
		}

		_currentScoreCursor.transform.localPosition = new Vector3(selectedNode.x, selectedNode.y, -2);
	}

	/// <summary>
	/// Marks buttons 1 through _skipOrder with the on sprite (the last one as selected) and draws
	/// _skipOrder * 25 vertices. Buttons from there up to _clearCount go back to the cleared look,
	/// so moving the selection down undoes the higher marks. With _clearCount 5 and selection 2:
	/// buttons 1 and 2 are on, and buttons 3 to 5 are cleared.
	/// </summary>
	public void SelectedRoad() {
		int num = _skipOrder;

		_selectedLineRenderer.SetVertexCount(num * 25);
		int index = 0;
		for (int i = 0; i <= num-1; i++) {

			if (i != num - 1) {
				_skipGradeButtons[i + 1].image.sprite = _mapPointOnNormal;
				_skipGradeTexts[i + 1].color = ColorTextButtonOn;
			}
			else {
				_skipGradeButtons[i + 1].image.sprite = _mapPointOnSelected;
				_skipGradeTexts[i + 1].color = ColorTextButtonOn;
			}

			for (int j = 0; j < 25; j++) {
                float x = Mathf.Lerp(_skipGradeButtons[i].transform.localPosition.x, _skipGradeButtons[i + 1].transform.localPosition.x, (j + 1) / 25f);
                float y = Mathf.Lerp(_skipGradeButtons[i].transform.localPosition.y, _skipGradeButtons[i + 1].transform.localPosition.y, (j + 1) / 25f);

                _selectedLineRenderer.SetPosition(index++, new Vector3(x, y, 0));
			}
		}

		if (num < _clearCount)
			for (int i = num + 1; i <= _clearCount; i++) {
				_skipGradeButtons[i].image.sprite = _mapPointUnlockNormal;
				_skipGradeTexts[i].color = ColorTextButtonClear;
			}
	}

	/// <summary>
	/// Read-only progress view: helper text empty, every button disabled, map scrolled toward the
	/// best milestone, and cursor and close button shown. The clear road is drawn per stage with
	/// the cursor.
	/// </summary>
	public void InitProcess(CallbackDelegate callback) {
		ButtonInit();
		RedneringAllRoad();

		_skipHelperText.text = string.Empty;
		_callback = callback;

		for (int i = 0; i < _skipGradeButtons.Length; i++) {
			_skipGradeButtons[i].interactable = false;
			
		}

		// 최초 좌표 설정
		int maxStage = DataManager.Instance._highScore;
		if (maxStage >= 25) {
			int num = (maxStage / 25);
			int maxGrade = Mathf.Min(DataManager.Instance._gameSettings._stageJumpMax / 25, _skipGradeButtons.Length);

			num = Mathf.Min(num, maxGrade);

			// The offset is the negated x of the button before the last reached one, kept at or
			// below 0 so the map never shifts right, and at or above -width. For x = 800 and width
			// 600 it is -600.
			float lastOffset = Mathf.Min(0, -_skipGradeButtons[num - 1].transform.localPosition.x);
			RectTransform mapArea = _miniMapObject.GetComponent<RectTransform>();
			lastOffset = Mathf.Max(lastOffset, -mapArea.rect.width);

			_miniMapObject.transform.localPosition = new Vector3(lastOffset, transform.localPosition.y);
		}

		// The label shows the unclamped best score, not the milestone count used for scrolling.
		_currentScoreBestText.text = string.Format("最高分 {0}", maxStage);
		_currentScoreCursor.SetActive(true);
		_closeButton.SetActive(true);

		RenderingClearRoadWithCurrentPosition();
	}

	/// <summary>
	/// Skip-choice view. With a best score of at least 25, it enables the paid-skip buttons,
	/// disables milestones beyond reach and preselects the highest reachable one. Otherwise it
	/// marks button 0 as the start and shows a single start button.
	/// </summary>
	public void Init(CallbackDelegate callback) {
        // UI 초기화
        ButtonInit();
		RedneringAllRoad();
		RenderingClearRoad();

		_skipHelperText.text = LocalTextData.GetLocalText("TEXT_JUMP_DESC", DataManager.Instance._languageKey);
		_callback = callback;

		// 최초 좌표 설정
		int maxStage = DataManager.Instance._highScore;
		if (maxStage >= 25) {
			_readyMoney.text = string.Format("{0}", DataManager.Instance._coin);
			// This uses the previous _skipOrder; RefreshCost(num) below rewrites the label with
			// the new selection.
			_ok.text = string.Format(LocalTextData.GetLocalText("TEXT_BOOST", DataManager.Instance._languageKey), (_skipOrder * 25));
			_cancel.text = LocalTextData.GetLocalText("TEXT_START", DataManager.Instance._languageKey);
			_needsCoinAlarmText.text = LocalTextData.GetLocalText("TEXT_NOT_ENOUGH_GOLD", DataManager.Instance._languageKey);
			int num = (maxStage / 25);
			int maxGrade = Mathf.Min(DataManager.Instance._gameSettings._stageJumpMax / 25, _skipGradeButtons.Length - 1);

			// Clamped to the last button so num-1, RefreshCost(num) and the loops stay in range.
			num = Mathf.Min(num, maxGrade);

			// Buttons 0 through num keep their existing interactable state.
			for (int i = num + 1; i < _skipGradeButtons.Length; i++) {
				_skipGradeButtons[i].interactable = false;
			}

			float lastOffset = Mathf.Min(0, -_skipGradeButtons[num - 1].transform.localPosition.x);
			RectTransform mapArea = _miniMapObject.GetComponent<RectTransform>();
			lastOffset = Mathf.Max(lastOffset, -mapArea.rect.width);

			_miniMapObject.transform.localPosition = new Vector3(lastOffset, transform.localPosition.y);

			RefreshCost(num);
			_canSkipButtons.SetActive(true);
		}
		else {
			for (int i = 1; i < _skipGradeButtons.Length; i++) {
				_skipGradeButtons[i].interactable = false;
			}
			_skipGradeButtons[0].image.sprite = _mapPointStartSelected;
			_skipGradeTexts[0].color = ColorTextButtonOn;
			_onlycancel.text = LocalTextData.GetLocalText("TEXT_START", DataManager.Instance._languageKey);
			_startButton.SetActive(true);
		}
	}

	/// <summary>
	/// Recomputes the same cost RefreshCost showed, from _skipOrder. When coins fall short, it
	/// plays a sound, shows a toast and keeps the panel open. Otherwise it deducts the cost,
	/// records the stage count as the skip, sends both tracking events, then closes.
	/// </summary>
	public void EventSkip() {
        float price = DataManager.Instance._gameSettings._stageJumpPriceMult;
        int cost = (int)((_skipOrder * 25) * price);

        if (cost > DataManager.Instance._coin) {
			SoundManager.Instance.PlaySFXSound("SFX_bt_unable");
			PopupManager.Instance.ActiveTostPopUp(LocalTextData.GetLocalText("TEXT_NOT_ENOUGH_GOLD", DataManager.Instance._languageKey), null);
		}
		else {
			DataManager.Instance._coin -= cost;
			DataManager.Instance._skipCount = _skipOrder * 25;

			TrackingManager.TrackSkipTrue(DataManager.Instance._skipCount, cost);
			TrackingManager.TrackGoldUse(cost, TrackingManager.GoldUseType.Skip);

			gameObject.SetActive(false);
			_callback(null);
		}
	}

	public void OnClose() {
		// Only Init fills the helper text, so only closing the skip-choice view records a declined
		// skip; the InitProcess view records nothing.
		if (_skipHelperText.text != string.Empty)
			TrackingManager.TrackSkipFalse();

		gameObject.SetActive(false);

		SoundManager.Instance.PlaySFXSound("SFX_bt_cancel");
		_callback(null);
	}
}
