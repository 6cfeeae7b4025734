// Stands in for the Unity engine: UnityEngine.UI.ScrollRect; it holds its normalized position (no layout, no dragging).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour
	{
		public enum MovementType { Unrestricted = 0, Elastic = 1, Clamped = 2 }

		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2> { }

		private Vector2 m_NormalizedPosition = new Vector2(0f, 1f);
		private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

		protected ScrollRect() { }

		private RectTransform m_Content;
		// A placeholder prefab's scroll view has its content child, as every scroll view in a prefab does.
		public RectTransform content
		{
			get { if (m_Content == null && gameObject.m_Blank) m_Content = (RectTransform)StandIn.Player.BlankChild(gameObject, "Content").transform; return m_Content; }
			set { m_Content = value; }
		}
		public RectTransform viewport { get; set; }
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;
		public MovementType movementType { get; set; } = MovementType.Elastic;
		public float elasticity { get; set; } = 0.1f;
		public bool inertia { get; set; } = true;
		public float decelerationRate { get; set; } = 0.135f;
		public float scrollSensitivity { get; set; } = 1f;
		public Vector2 velocity { get; set; }
		public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		public Vector2 normalizedPosition
		{
			get { return m_NormalizedPosition; }
			set { SetNormalizedPosition(value); }
		}

		public float horizontalNormalizedPosition
		{
			get { return m_NormalizedPosition.x; }
			set { SetNormalizedPosition(new Vector2(value, m_NormalizedPosition.y)); }
		}

		public float verticalNormalizedPosition
		{
			get { return m_NormalizedPosition.y; }
			set { SetNormalizedPosition(new Vector2(m_NormalizedPosition.x, value)); }
		}

		private void SetNormalizedPosition(Vector2 value)
		{
			if (value.x == m_NormalizedPosition.x && value.y == m_NormalizedPosition.y)
				return;
			m_NormalizedPosition = value;
			// Raised at once in this stub, while Unity raises onValueChanged from LateUpdate after
			// the content has moved.
			m_OnValueChanged.Invoke(m_NormalizedPosition);
		}

		public virtual void StopMovement() { velocity = Vector2.zero; }

		// An elastic or clamped view settles back within 0..1 at the end of the frame.
		protected virtual void LateUpdate()
		{
			if (movementType == MovementType.Unrestricted)
				return;
			Vector2 p = new Vector2(Mathf.Clamp01(m_NormalizedPosition.x), Mathf.Clamp01(m_NormalizedPosition.y));
			if (p.x != m_NormalizedPosition.x || p.y != m_NormalizedPosition.y)
			{
				velocity = Vector2.zero;
				SetNormalizedPosition(p);
			}
		}
	}
}
