// Stand-in for UnityEngine.UI.Slider (plain .NET replacement; Unity is not on this machine).
// The value is kept within minValue..maxValue (rounded when wholeNumbers); the fill follows it:
// a Filled Image on fillRect gets fillAmount, otherwise fillRect's anchors span the filled part.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		public enum Direction { LeftToRight = 0, RightToLeft = 1, BottomToTop = 2, TopToBottom = 3 }

		[SerializeField] RectTransform m_FillRect;
		[SerializeField] Direction m_Direction = Direction.LeftToRight;
		[SerializeField] float m_MinValue = 0f;
		[SerializeField] float m_MaxValue = 1f;
		[SerializeField] bool m_WholeNumbers;
		[SerializeField] float m_Value;

		public RectTransform fillRect { get { return m_FillRect; } set { m_FillRect = value; UpdateVisuals(); } }
		public Direction direction { get { return m_Direction; } set { m_Direction = value; UpdateVisuals(); } }

		public float minValue
		{
			get { return m_MinValue; }
			set { if (m_MinValue == value) return; m_MinValue = value; Set(m_Value); UpdateVisuals(); }
		}

		public float maxValue
		{
			get { return m_MaxValue; }
			set { if (m_MaxValue == value) return; m_MaxValue = value; Set(m_Value); UpdateVisuals(); }
		}

		public bool wholeNumbers
		{
			get { return m_WholeNumbers; }
			set { if (m_WholeNumbers == value) return; m_WholeNumbers = value; Set(m_Value); UpdateVisuals(); }
		}

		public virtual float value
		{
			get { return wholeNumbers ? Mathf.Round(m_Value) : m_Value; }
			set { Set(value); }
		}

		public float normalizedValue
		{
			get
			{
				if (Mathf.Approximately(minValue, maxValue)) return 0f;
				return Mathf.InverseLerp(minValue, maxValue, value);
			}
			set { this.value = Mathf.Lerp(minValue, maxValue, value); }
		}

		float ClampValue(float input)
		{
			float v = Mathf.Clamp(input, minValue, maxValue);
			if (wholeNumbers) v = Mathf.Round(v);
			return v;
		}

		/// <summary>
		/// Unlike Unity's Slider, whose Set also invokes onValueChanged when the value changes,
		/// this stub has no such event. It only stores the clamped value and updates the fill.
		/// </summary>
		protected virtual void Set(float input)
		{
			float v = ClampValue(input);
			if (m_Value == v) return;
			m_Value = v;
			UpdateVisuals();
		}

		void UpdateVisuals()
		{
			if (m_FillRect == null) return;
			Image fillImage = m_FillRect.GetComponent<Image>();
			if (fillImage != null && fillImage.type == Image.Type.Filled)
			{
				fillImage.fillAmount = normalizedValue;
				return;
			}
			bool horizontal = m_Direction == Direction.LeftToRight || m_Direction == Direction.RightToLeft;
			bool reverse = m_Direction == Direction.RightToLeft || m_Direction == Direction.TopToBottom;
			float n = normalizedValue;
			Vector2 min = Vector2.zero, max = Vector2.one;
			if (horizontal) { if (reverse) min.x = 1f - n; else max.x = n; }
			else { if (reverse) min.y = 1f - n; else max.y = n; }
			m_FillRect.anchorMin = min;
			m_FillRect.anchorMax = max;
		}
	}
}
