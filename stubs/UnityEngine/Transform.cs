// Stand-in for Unity's UnityEngine.Transform: plain hierarchy and local/world maths, enough for the game's scripts to run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Transform m_Parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent { get => m_Parent; set => SetParent(value); }
		public Transform root => m_Parent is null ? this : m_Parent.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public Vector3 position
		{
			get => m_Parent is null ? localPosition : m_Parent.TransformPoint(localPosition);
			set => localPosition = m_Parent is null ? value : m_Parent.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => m_Parent is null ? localRotation : m_Parent.rotation * localRotation;
			set => localRotation = m_Parent is null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => m_Parent is null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale);
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		public Vector3 TransformPoint(Vector3 p)
		{
			p = localPosition + localRotation * Vector3.Scale(localScale, p);
			return m_Parent is null ? p : m_Parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (!(m_Parent is null)) p = m_Parent.InverseTransformPoint(p);
			return Divide(Quaternion.Inverse(localRotation) * (p - localPosition), localScale);
		}

		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
		public void Translate(Vector3 translation) => position += TransformDirection(translation);
		public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
		public void LookAt(Transform target) => LookAt(target.position);

		static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

		public void SetParent(Transform parent, bool worldPositionStays = true)
		{
			Vector3 p = position, s = lossyScale;
			Quaternion r = rotation;
			bool wasActive = gameObject.activeInHierarchy;
			int scene = root.gameObject.sceneHandle;
			m_Parent?.children.Remove(this);
			m_Parent = parent;
			if (parent is null) gameObject.sceneHandle = scene;
			else parent.children.Add(this);
			if (worldPositionStays)
			{
				position = p;
				rotation = r;
				localScale = parent is null ? s : Divide(s, parent.lossyScale);
			}
			if (wasActive != gameObject.activeInHierarchy) Host.SyncTree(gameObject);
		}

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
				if ((t = t.children.Find(c => c.name == part)) is null) return null;
			return t;
		}

		public Transform FindChild(string name) => Find(name);

		public int GetSiblingIndex() => m_Parent is null ? 0 : m_Parent.children.IndexOf(this);

		public void SetSiblingIndex(int index)
		{
			if (m_Parent is null) return;
			m_Parent.children.Remove(this);
			m_Parent.children.Insert(Math.Clamp(index, 0, m_Parent.children.Count), this);
		}

		public void SetAsFirstSibling() => SetSiblingIndex(0);
		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

		internal virtual void CopyFrom(Transform t)
		{
			localPosition = t.localPosition;
			localRotation = t.localRotation;
			localScale = t.localScale;
		}

		internal RectTransform ReplaceWithRect()
		{
			RectTransform rt = new RectTransform { go = go, m_Parent = m_Parent };
			rt.CopyFrom(this);
			if (!(m_Parent is null)) m_Parent.children[m_Parent.children.IndexOf(this)] = rt;
			foreach (Transform c in children) c.m_Parent = rt;
			rt.children.AddRange(children);
			go.components[0] = rt;
			destroyed = true;
			return rt;
		}
	}
}
