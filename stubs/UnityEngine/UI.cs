// Unity engine stand-in: UnityEngine.UI (Graphic, Image, Text, Button, Slider, ScrollRect, ContentSizeFitter) and Canvas, CanvasGroup; values only, no layout or drawing.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public string sortingLayerName = "Default";
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Image : Graphic
	{
		float _fillAmount = 1f;

		public Sprite sprite = new Sprite();

		public float fillAmount { get { return _fillAmount; } set { _fillAmount = Mathf.Clamp01(value); } }

		public void SetNativeSize()
		{
			if (sprite != null)
				rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
		}
	}

	public class Text : Graphic
	{
		public string text = "";
		public Font font = new Font();
		public int fontSize = 14;
	}

	public class Selectable : MonoBehaviour
	{
		Graphic _targetGraphic;

		public bool interactable = true;

		public Image image
		{
			get
			{
				if (_targetGraphic == null)
					_targetGraphic = GetComponent<Image>();
				return _targetGraphic as Image;
			}
		}
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		/// <summary>
		/// Nothing in this stub raises onClick; Unity's Button invokes it on a pointer click or
		/// submit.
		/// </summary>
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float>
		{
		}

		float _value;

		public SliderEvent onValueChanged = new SliderEvent();

		public float value
		{
			get { return _value; }
			set
			{
				float v = Mathf.Clamp01(value);
				if (_value == v)
					return;
				_value = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class ScrollRect : MonoBehaviour
	{
		/// <summary>
		/// These do nothing here; Unity's ScrollRect moves its content on drags.
		/// </summary>
		public void OnBeginDrag(PointerEventData eventData) { }
		public void OnDrag(PointerEventData eventData) { }
		public void OnEndDrag(PointerEventData eventData) { }
	}

	public class ContentSizeFitter : MonoBehaviour
	{
	}
}
