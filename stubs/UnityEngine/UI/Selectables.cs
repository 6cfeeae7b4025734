// Stands in for the Unity engine: UnityEngine.UI selectables (Selectable, Button, Toggle, ToggleGroup); a click runs the real UnityEvent.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
	{
		public enum Transition { None = 0, ColorTint = 1, SpriteSwap = 2, Animation = 3 }

		private Graphic m_TargetGraphic;

		protected Selectable() { }

		public bool interactable { get; set; } = true;
		public Transition transition { get; set; } = Transition.ColorTint;
		public Graphic targetGraphic { get { return m_TargetGraphic; } set { m_TargetGraphic = value; } }
		public Image image { get { return m_TargetGraphic as Image; } set { m_TargetGraphic = value; } }
		public Animator animator { get { return GetComponent<Animator>(); } }

		protected override void Awake()
		{
			if (m_TargetGraphic == null)
				m_TargetGraphic = GetComponent<Graphic>();
			// A placeholder prefab's button has its image, as every button in a prefab does.
			if (m_TargetGraphic == null && gameObject.m_Blank)
				m_TargetGraphic = GetComponent<Image>();
		}

		// Interactable, and no CanvasGroup above (up to one that ignores its parents) forbids interaction.
		public virtual bool IsInteractable()
		{
			if (!interactable)
				return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				CanvasGroup g = t.GetComponent<CanvasGroup>();
				if (g != null && g.enabled)
				{
					if (!g.interactable) return false;
					if (g.ignoreParentGroups) break;
				}
			}
			return true;
		}

		public virtual void Select()
		{
			if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
		}

		/// <summary>
		/// Empty in this stub. In Unity, a left-button press on an interactable, navigable
		/// selectable also selects it and updates its visual state.
		/// </summary>
		public virtual void OnPointerDown(PointerEventData eventData) { }
		public virtual void OnPointerUp(PointerEventData eventData) { }
		public virtual void OnPointerEnter(PointerEventData eventData) { }
		public virtual void OnPointerExit(PointerEventData eventData) { }
		public virtual void OnSelect(BaseEventData eventData) { }
		public virtual void OnDeselect(BaseEventData eventData) { }
	}

	public class Button : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		protected Button() { }

		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

		private void Press()
		{
			if (!IsActive() || !IsInteractable())
				return;
			m_OnClick.Invoke();
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left)
				return;
			Press();
		}

		public virtual void OnSubmit(BaseEventData eventData) { Press(); }
	}

	public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
	{
		public enum ToggleTransition { None = 0, Fade = 1 }

		[Serializable]
		public class ToggleEvent : UnityEvent<bool> { }

		private ToggleGroup m_Group;
		private bool m_IsOn;

		protected Toggle() { }

		public ToggleTransition toggleTransition = ToggleTransition.Fade;
		public Graphic graphic;
		public ToggleEvent onValueChanged = new ToggleEvent();

		public ToggleGroup group
		{
			get { return m_Group; }
			set
			{
				if (m_Group != null) m_Group.UnregisterToggle(this);
				m_Group = value;
				if (m_Group != null && IsActive())
				{
					m_Group.RegisterToggle(this);
					if (m_IsOn) m_Group.NotifyToggleOn(this);
				}
			}
		}

		// Setting a new value raises onValueChanged; in a group, turning on turns the others off.
		public bool isOn { get { return m_IsOn; } set { Set(value, true); } }

		private void Set(bool value, bool sendCallback)
		{
			if (m_IsOn == value)
				return;
			m_IsOn = value;
			if (m_Group != null && IsActive())
			{
				if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
				{
					m_IsOn = true;
					m_Group.NotifyToggleOn(this);
				}
			}
			if (sendCallback)
				onValueChanged.Invoke(m_IsOn);
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			if (m_Group != null)
			{
				m_Group.RegisterToggle(this);
				if (m_IsOn) m_Group.NotifyToggleOn(this);
			}
		}

		protected override void OnDisable()
		{
			if (m_Group != null) m_Group.UnregisterToggle(this);
			base.OnDisable();
		}

		private void InternalToggle()
		{
			if (!IsActive() || !IsInteractable())
				return;
			isOn = !isOn;
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left)
				return;
			InternalToggle();
		}

		public virtual void OnSubmit(BaseEventData eventData) { InternalToggle(); }
	}

	public class ToggleGroup : UIBehaviour
	{
		private readonly List<Toggle> m_Toggles = new List<Toggle>();

		protected ToggleGroup() { }

		public bool allowSwitchOff { get; set; }

		/// <summary>
		/// This stub does not check membership. Unity throws an ArgumentException when the toggle
		/// is not part of this group.
		/// </summary>
		public void NotifyToggleOn(Toggle toggle)
		{
			foreach (Toggle t in m_Toggles.ToArray())
				if (t != toggle) t.isOn = false;
		}

		public void RegisterToggle(Toggle toggle) { if (!m_Toggles.Contains(toggle)) m_Toggles.Add(toggle); }
		public void UnregisterToggle(Toggle toggle) { m_Toggles.Remove(toggle); }
		public bool AnyTogglesOn() { return m_Toggles.Exists(t => t.isOn); }
		public IEnumerable<Toggle> ActiveToggles() { return m_Toggles.FindAll(t => t.isOn); }

		public void SetAllTogglesOff()
		{
			bool old = allowSwitchOff;
			allowSwitchOff = true;
			foreach (Toggle t in m_Toggles.ToArray()) t.isOn = false;
			allowSwitchOff = old;
		}
	}
}
