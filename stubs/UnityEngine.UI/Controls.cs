// Stand-in for Unity's UnityEngine.UI InputField, Dropdown, Scrollbar and GraphicRaycaster: plain, they keep their values; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		public UnityEvent<string> onEndEdit = new UnityEvent<string>();
		public UnityEvent<string> onValueChanged = new UnityEvent<string>();
		string m_Text = string.Empty;

		public string text
		{
			get { return m_Text; }
			set
			{
				if (m_Text == (value ?? string.Empty)) return;
				m_Text = value ?? string.Empty;
				onValueChanged.Invoke(m_Text);
			}
		}
	}

	public class Dropdown : Selectable
	{
		public class OptionData
		{
			public OptionData(string text) { this.text = text; }
			public string text;
		}

		public List<OptionData> options = new List<OptionData>();
		public UnityEvent<int> onValueChanged = new UnityEvent<int>();
		int m_Value;

		public int value
		{
			get { return m_Value; }
			set
			{
				if (value == m_Value || options.Count == 0) return;
				m_Value = Mathf.Clamp(value, 0, options.Count - 1);
				onValueChanged.Invoke(m_Value);
			}
		}

		public void ClearOptions()
		{
			options.Clear();
			m_Value = 0;
		}

		public void AddOptions(List<OptionData> options) { this.options.AddRange(options); }
	}

	public class Scrollbar : Selectable
	{
		float m_Value;
		public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
	}

	public class GraphicRaycaster : UIBehaviour
	{
	}
}
