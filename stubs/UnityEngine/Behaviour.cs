// Stand-in for the Unity engine's Behaviour: a component that can be enabled and disabled.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		bool bEnabled = true;

		// Disabled scripts get no Start/Update; OnEnable/OnDisable follow the change.
		public bool enabled
		{
			get { return bEnabled; }
			set
			{
				if (bEnabled == value)
					return;
				bEnabled = value;
				Host.EnabledChanged(this);
			}
		}
		public bool isActiveAndEnabled { get { return bEnabled && go.activeInHierarchy; } }
	}
}
