// Stand-in for Unity's UnityEngine.EventSystems.EventSystem and its input module: plain; the host sends pointer, drag, move and submit events through it.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get { return Array.Find(FindObjectsOfType<EventSystem>(), s => s.enabled); } }

		public bool sendNavigationEvents = true;
		public GameObject firstSelectedGameObject;
		public GameObject currentSelectedGameObject { get; private set; }

		void Start() { if (currentSelectedGameObject == null) SetSelectedGameObject(firstSelectedGameObject); }

		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }

		public bool Click(GameObject go)
		{
			if (!Reachable(go)) return false;
			PointerEventData e = Pointer(go);
			e.pointerPress = ExecuteHierarchy<IPointerDownHandler>(go, h => h.OnPointerDown(e));
			Execute<IPointerUpHandler>(e.pointerPress, h => h.OnPointerUp(e));
			return ExecuteHierarchy<IPointerClickHandler>(go, h => h.OnPointerClick(e)) != null;
		}

		public bool PointerDown(GameObject go)
		{
			PointerEventData e = Pointer(go);
			return Reachable(go) && ExecuteHierarchy<IPointerDownHandler>(go, h => h.OnPointerDown(e)) != null;
		}

		public bool PointerUp(GameObject go)
		{
			PointerEventData e = Pointer(go);
			return ExecuteHierarchy<IPointerUpHandler>(go, h => h.OnPointerUp(e)) != null;
		}

		public bool Drag(GameObject item, GameObject target)
		{
			if (!Reachable(item)) return false;
			PointerEventData e = Pointer(item);
			e.pointerPress = ExecuteHierarchy<IPointerDownHandler>(item, h => h.OnPointerDown(e));
			e.pointerDrag = ExecuteHierarchy<IDragHandler>(item, null);
			Execute<IBeginDragHandler>(e.pointerDrag, h => h.OnBeginDrag(e));
			e.position = target.transform.position;
			e.pointerEnter = target;
			Execute<IDragHandler>(e.pointerDrag, h => h.OnDrag(e));
			Execute<IPointerUpHandler>(e.pointerPress, h => h.OnPointerUp(e));
			bool dropped = e.pointerDrag != null && Reachable(target) && ExecuteHierarchy<IDropHandler>(target, h => h.OnDrop(e)) != null;
			Execute<IEndDragHandler>(e.pointerDrag, h => h.OnEndDrag(e));
			return dropped;
		}

		public void Move(MoveDirection dir)
		{
			GameObject selected = currentSelectedGameObject;
			if (!sendNavigationEvents || selected == null) return;
			AxisEventData e = new AxisEventData(this) { moveDir = dir };
			List<IMoveHandler> handlers = Handlers<IMoveHandler>(selected);
			foreach (IMoveHandler h in handlers) if (!(h is Selectable)) h.OnMove(e);
			if (e.used || currentSelectedGameObject != selected) return;
			foreach (IMoveHandler h in handlers) if (h is Selectable) h.OnMove(e);
		}

		public void Submit()
		{
			if (sendNavigationEvents) Execute<ISubmitHandler>(currentSelectedGameObject, h => h.OnSubmit(new BaseEventData(this)));
		}

		PointerEventData Pointer(GameObject go)
		{
			return new PointerEventData(this) { position = go.transform.position, pointerEnter = go };
		}

		static bool Reachable(GameObject go)
		{
			GraphicRaycaster raycaster = go.GetComponentInParent<GraphicRaycaster>();
			if (!go.activeInHierarchy || raycaster != null && !raycaster.enabled) return false;
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (group != null && !group.blocksRaycasts) return false;
			}
			return true;
		}

		static List<T> Handlers<T>(GameObject go) where T : class
		{
			return new List<T>(Array.FindAll(go.GetComponents<T>(), h => !(h is Behaviour b) || b.isActiveAndEnabled));
		}

		static void Execute<T>(GameObject go, Action<T> call) where T : class
		{
			if (go != null) foreach (T h in Handlers<T>(go)) call(h);
		}

		static GameObject ExecuteHierarchy<T>(GameObject go, Action<T> call) where T : class
		{
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				if (Handlers<T>(t.gameObject).Count == 0) continue;
				if (call != null) Execute(t.gameObject, call);
				return t.gameObject;
			}
			return null;
		}
	}
}
