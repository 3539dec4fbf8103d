// Stand-in for the Unity engine's Renderer: holds its materials and draws nothing. Its bounds are
// a unit box (the mesh) turned and scaled with its transform.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] mats;

		public Material[] materials
		{
			get
			{
				if (mats == null || mats.Length == 0)
					mats = new Material[] { new Material() };
				return mats;
			}
			set { mats = value; }
		}
		public Material material { get { return materials[0]; } set { materials[0] = value; } }
		public Bounds bounds { get { return transform.BoxBounds(Vector3.zero, Vector3.one); } }
	}
}
