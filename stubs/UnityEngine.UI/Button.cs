// Stand-in for Unity's UnityEngine.UI.Button: plain; a click or submit invokes onClick when the button is active and interactable.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Button : Selectable, IPointerClickHandler, ISubmitHandler
	{
		public UnityEvent onClick = new UnityEvent();

		public virtual void OnPointerClick(PointerEventData eventData) { Press(); }
		public virtual void OnSubmit(BaseEventData eventData) { Press(); }

		void Press()
		{
			if (IsActive() && IsInteractable()) onClick.Invoke();
		}
	}
}
