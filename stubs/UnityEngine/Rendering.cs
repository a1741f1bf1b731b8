// Stand-in for the Unity engine: Camera and renderers; they hold the values set on them and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public int sortingOrder { get; set; }
		public int sortingLayerID { get; set; }
		public Material sharedMaterial { get; set; }
		[NonSerialized] internal MaterialPropertyBlock _block;

		public string sortingLayerName
		{
			get { return SortingLayer.IDToName(sortingLayerID); }
			set { sortingLayerID = SortingLayer.NameToID(value); }
		}

		// reading material gives the renderer its own copy, as in Unity
		[NonSerialized] bool _ownMaterial;
		public Material material
		{
			get
			{
				if (!_ownMaterial)
				{
					sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null);
					_ownMaterial = true;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; _ownMaterial = true; }
		}

		public void GetPropertyBlock(MaterialPropertyBlock dest)
		{
			if (dest == null) return;
			if (_block == null) dest.Clear(); else dest.CopyFrom(_block);
		}

		public void SetPropertyBlock(MaterialPropertyBlock properties)
		{
			if (properties == null) { _block = null; return; }
			if (_block == null) _block = new MaterialPropertyBlock();
			_block.CopyFrom(properties);
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class TrailRenderer : Renderer
	{
	}

	public class ParticleSystemRenderer : Renderer
	{
		public float lengthScale { get; set; } = 2f;
		public float velocityScale { get; set; }
	}

	public class SpriteMask : Renderer
	{
	}

	public struct SortingLayer
	{
		static readonly List<string> _names = new List<string> { "Default" };

		public static int NameToID(string name)
		{
			if (string.IsNullOrEmpty(name)) return 0;
			int i = _names.IndexOf(name);
			if (i < 0) { _names.Add(name); i = _names.Count - 1; }
			return i;
		}

		internal static string IDToName(int id) { return id >= 0 && id < _names.Count ? _names[id] : ""; }
	}

	// An orthographic camera over a 1280x720 screen.
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		public int cullingMask { get; set; } = -1;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);

		public int pixelWidth { get { return (int)(Screen.width * rect.width); } }
		public int pixelHeight { get { return (int)(Screen.height * rect.height); } }
		public float aspect { get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; } }

		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Object o in Engine.FindObjectsOfType(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (!c.enabled) continue;
					if (c.tag == "MainCamera") return c;
					if (first == null) first = c;
				}
				return first;
			}
		}

		// camera space: x right, y up, z forward from the camera position
		Vector3 ToCamera(Vector3 world) { return Quaternion.Inverse(transform.rotation) * (world - transform.position); }
		Vector3 FromCamera(Vector3 local) { return transform.position + transform.rotation * local; }

		Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 l = ToCamera(position);
			float h = orthographicSize, w = orthographicSize * aspect;
			return new Vector3((l.x / w + 1f) * 0.5f, (l.y / h + 1f) * 0.5f, l.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = orthographicSize, w = orthographicSize * aspect;
			return FromCamera(new Vector3((position.x * 2f - 1f) * w, (position.y * 2f - 1f) * h, position.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(rect.x * Screen.width + v.x * pixelWidth, rect.y * Screen.height + v.y * pixelHeight, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float vx = pixelWidth == 0 ? 0f : (position.x - rect.x * Screen.width) / pixelWidth;
			float vy = pixelHeight == 0 ? 0f : (position.y - rect.y * Screen.height) / pixelHeight;
			return ViewportToWorldPoint(new Vector3(vx, vy, position.z));
		}
	}
}
