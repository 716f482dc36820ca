// Stand-in for Unity's UnityEngine.UI.Selectable (with Navigation and AnimationTriggers): plain; moves navigate between selectables, nothing is drawn.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[Serializable]
	public struct Navigation
	{
		public enum Mode { None, Automatic, Explicit }

		public Mode mode;
		public Selectable selectOnUp;
		public Selectable selectOnDown;
		public Selectable selectOnLeft;
		public Selectable selectOnRight;
	}

	[Serializable]
	public class AnimationTriggers
	{
		public string highlightedTrigger = "Highlighted";
	}

	public class Selectable : UIBehaviour, IMoveHandler
	{
		public bool interactable = true;
		public Navigation navigation = new Navigation { mode = Navigation.Mode.Automatic };
		public AnimationTriggers animationTriggers = new AnimationTriggers();

		public virtual bool IsInteractable()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (group != null && !group.interactable) return false;
			}
			return interactable;
		}

		public virtual void OnMove(AxisEventData eventData)
		{
			Selectable next = FindSelectableOn(eventData.moveDir);
			if (next != null && next.IsActive()) eventData.selectedObject = next.gameObject;
		}

		Selectable FindSelectableOn(MoveDirection dir)
		{
			if (navigation.mode == Navigation.Mode.Explicit)
			{
				return dir == MoveDirection.Up ? navigation.selectOnUp : dir == MoveDirection.Down ? navigation.selectOnDown : dir == MoveDirection.Left ? navigation.selectOnLeft : navigation.selectOnRight;
			}
			if (navigation.mode == Navigation.Mode.None) return null;
			float dx = dir == MoveDirection.Right ? 1 : dir == MoveDirection.Left ? -1 : 0;
			float dy = dir == MoveDirection.Up ? 1 : dir == MoveDirection.Down ? -1 : 0;
			Vector3 from = transform.position;
			Selectable best = null;
			float bestScore = 0;
			foreach (Selectable s in FindObjectsOfType<Selectable>())
			{
				if (s == this || !s.IsActive() || !s.IsInteractable() || s.navigation.mode == Navigation.Mode.None) continue;
				Vector3 to = s.transform.position;
				float x = to.x - from.x, y = to.y - from.y, dot = dx * x + dy * y;
				if (dot > 0 && dot / (x * x + y * y) > bestScore)
				{
					bestScore = dot / (x * x + y * y);
					best = s;
				}
			}
			return best;
		}
	}
}
