// Stand-in for the Unity engine's Camera: a plain pinhole camera at its transform, looking along
// its forward over the whole screen, with a vertical fieldOfView. It draws nothing; it maps
// between the world and the screen for touches.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		// The first enabled camera tagged "MainCamera".
		public static Camera main { get { return Array.Find(allCameras, c => c.go.tag == "MainCamera"); } }
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (GameObject go in Host.objects.ToArray())
					if (go && go.activeInHierarchy)
						list.AddRange(go.components.FindAll(c => c is Camera && ((Camera)c).enabled).ConvertAll(c => (Camera)c));
				return list.ToArray();
			}
		}

		// Half the view's width and height at depth 1.
		Vector2 HalfView
		{
			get
			{
				float h = (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180);
				return new Vector2(h * pixelWidth / pixelHeight, h);
			}
		}

		// x, y in pixels; z the depth in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 h = HalfView;
			return new Vector3((v.x / (h.x * v.z) + 1) * 0.5f * pixelWidth, (v.y / (h.y * v.z) + 1) * 0.5f * pixelHeight, v.z);
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector2 h = HalfView;
			Vector3 v = new Vector3((position.x / pixelWidth * 2 - 1) * h.x, (position.y / pixelHeight * 2 - 1) * h.y, 1);
			return new Ray(transform.position, transform.rotation * v);
		}
	}
}
