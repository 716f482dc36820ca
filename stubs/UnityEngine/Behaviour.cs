// Stand-in for Unity's UnityEngine.Behaviour: plain (enabling sends OnEnable/OnDisable), enough for the game's scripts to run.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_Enabled = true, awoken, live, started;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				Host.Sync(this);
			}
		}

		public bool isActiveAndEnabled => m_Enabled && go.activeInHierarchy;
	}
}
