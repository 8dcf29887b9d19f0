// Stand-in for the Unity engine's UI components (plain: they keep their state, draw nothing and take
// no input; a Button's onClick runs its listeners when invoked).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] Color m_Color = Color.white;

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		[SerializeField] protected string m_Text = "";

		public virtual string text {
			get { return m_Text; }
			set { m_Text = value ?? ""; }
		}
	}

	public class Image : MaskableGraphic
	{
		[SerializeField] Sprite m_Sprite;
		[SerializeField] float m_FillAmount = 1f;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
	}

	public class RawImage : MaskableGraphic { }

	[RequireComponent(typeof(RectTransform))]
	public class Selectable : UIBehaviour
	{
		[SerializeField] bool m_Interactable = true;

		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
	}

	public class Toggle : Selectable
	{
		[SerializeField] bool m_IsOn = true;
		[SerializeField] ToggleGroup m_Group;

		public ToggleGroup group { get { return m_Group; } set { m_Group = value; } }

		// Turning one toggle of a group on turns the others off.
		public bool isOn {
			get { return m_IsOn; }
			set {
				// Unity's Toggle invokes onValueChanged on each change; no event fires in this
				// stub.
				m_IsOn = value;
				if (value && m_Group != null && gameObject.activeInHierarchy)
					foreach (Toggle t in m_Group.Members())
						if (t != this) t.m_IsOn = false;
			}
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		// The toggles of this group that are active and enabled in the scene.
		internal List<Toggle> Members()
		{
			var list = new List<Toggle>();
			foreach (Object o in Engine.SceneObjectsOfType(typeof(Toggle))) {
				var t = (Toggle)o;
				if (t.group == this && t.enabled) list.Add(t);
			}
			return list;
		}

		public IEnumerable<Toggle> ActiveToggles()
		{
			return Members().FindAll(t => t.isOn);
		}
	}

	public class Slider : Selectable
	{
		[SerializeField] float m_MinValue = 0f;
		[SerializeField] float m_MaxValue = 1f;
		[SerializeField] float m_Value;

		/// <summary>
		/// Setting value here only clamps it to the range, unlike Unity's Slider, which also rounds
		/// when wholeNumbers is set and invokes onValueChanged.
		/// </summary>
		public float value { get { return m_Value; } set { m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue); } }
	}

	public class Dropdown : Selectable
	{
		[Serializable]
		public class OptionData
		{
			[SerializeField] string m_Text;

			internal OptionData() { }
			public OptionData(string text) { m_Text = text; }

			public string text { get { return m_Text; } set { m_Text = value; } }
		}

		[SerializeField] List<OptionData> m_Options = new List<OptionData>();
		[SerializeField] int m_Value;

		public List<OptionData> options { get { return m_Options; } set { m_Options = value; } }

		public int value {
			get { return m_Value; }
			// Unity's Dropdown also invokes onValueChanged and refreshes its caption; this stub
			// only clamps.
			set { m_Value = m_Options.Count == 0 ? 0 : Math.Max(0, Math.Min(value, m_Options.Count - 1)); }
		}
	}

	// What is typed shows in its textComponent, the Text that draws it.
	public class InputField : Selectable
	{
		[SerializeField] protected string m_Text = "";
		[SerializeField] Text m_TextComponent;

		public string text { get { return m_Text; } set { m_Text = value ?? ""; Show(); } }
		public Text textComponent { get { return m_TextComponent; } set { m_TextComponent = value; Show(); } }

		void Show() { if (m_TextComponent != null) m_TextComponent.text = m_Text; }
	}

	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour
	{
		[SerializeField] RectTransform m_Content;
		[SerializeField] RectTransform m_Viewport;
		[SerializeField] float m_VerticalNormalizedPosition = 1f;

		public RectTransform content { get { return m_Content; } set { m_Content = value; } }
		public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
		public float verticalNormalizedPosition { get { return m_VerticalNormalizedPosition; } set { m_VerticalNormalizedPosition = value; } }

		/// <summary>
		/// The body is empty in this stub; Unity's StopMovement sets the scroll velocity to zero.
		/// </summary>
		public virtual void StopMovement() { }
	}

	[RequireComponent(typeof(RectTransform))]
	public abstract class LayoutGroup : UIBehaviour { }

	public class GridLayoutGroup : LayoutGroup
	{
		[SerializeField] Vector2 m_Spacing = Vector2.zero;
		[SerializeField] int m_ConstraintCount = 2;

		public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; } }
		public int constraintCount { get { return m_ConstraintCount; } set { m_ConstraintCount = Math.Max(1, value); } }
	}
}
