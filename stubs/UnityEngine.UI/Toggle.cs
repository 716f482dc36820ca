// Stand-in for Unity's UnityEngine.UI.Toggle and ToggleGroup: plain; a click or submit flips isOn, a group keeps one toggle on.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
	{
		public ToggleGroup group;
		public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
		bool m_IsOn;

		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				if (group != null && group.IsActive() && IsActive() && (m_IsOn || !group.AnyTogglesOn() && !group.allowSwitchOff))
				{
					m_IsOn = true;
					group.NotifyToggleOn(this);
				}
				onValueChanged.Invoke(m_IsOn);
			}
		}

		public virtual void OnPointerClick(PointerEventData eventData) { InternalToggle(); }
		public virtual void OnSubmit(BaseEventData eventData) { InternalToggle(); }

		void InternalToggle()
		{
			if (IsActive() && IsInteractable()) isOn = !isOn;
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		public bool allowSwitchOff;

		public void NotifyToggleOn(Toggle toggle)
		{
			foreach (Toggle t in FindObjectsOfType<Toggle>()) if (t.group == this && t != toggle) t.isOn = false;
		}

		public bool AnyTogglesOn()
		{
			foreach (Toggle t in FindObjectsOfType<Toggle>()) if (t.group == this && t.isOn) return true;
			return false;
		}
	}
}
