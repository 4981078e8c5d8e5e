// Unity engine stand-in: sprites, textures, materials, renderers, Camera, Font and Bounds; blank placeholders for missing art, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		public Vector3 min { get { return center - size * 0.5f; } }
		public Vector3 max { get { return center + size * 0.5f; } }
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		Color[] _pixels;

		public Texture2D() : this(0, 0) { }

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			_pixels = new Color[width * height];
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] block = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					block[j * blockWidth + i] = _pixels[(y + j) * width + x + i];
			return block;
		}

		public void SetPixels(Color[] colors) { colors.CopyTo(_pixels, 0); }
		/// <summary>
		/// Empty here; Unity's Apply uploads the pixel changes to the GPU.
		/// </summary>
		public void Apply() { }
	}

	public class Sprite : Object
	{
		Texture2D _texture = new Texture2D();

		public Texture2D texture { get { return _texture; } }
		public Rect rect { get { return new Rect(0f, 0f, _texture.width, _texture.height); } }
		public Rect textureRect { get { return rect; } }
		/// <summary>
		/// Always 100 pixels per unit, Unity's default, whatever the sprite's own setting would be.
		/// </summary>
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(_texture.width / 100f, _texture.height / 100f, 0f)); } }
	}

	public class Font : Object
	{
	}

	public class Material : Object
	{
		Dictionary<string, Color> _colors = new Dictionary<string, Color>();

		public Texture mainTexture;

		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			_colors = new Dictionary<string, Color>(source._colors);
		}

		public void SetColor(string name, Color value) { _colors[name] = value; }
	}

	public class Renderer : Component
	{
		Material _material = new Material();
		int _instancedFor;

		public Material material
		{
			get
			{
				if (_instancedFor != _instanceId)
				{
					_material = new Material(_material) { name = _material.name + " (Instance)" };
					_instancedFor = _instanceId;
				}
				return _material;
			}
			set { _material = value; _instancedFor = _instanceId; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Bounds localBounds;
	}

	public class SpriteRenderer : Renderer
	{
		/// <summary>
		/// Starts with a blank sprite, where Unity's SpriteRenderer starts with none.
		/// </summary>
		public Sprite sprite = new Sprite();
	}

	public class LineRenderer : Renderer
	{
		Vector3[] _positions = new Vector3[0];

		public void SetVertexCount(int count) { System.Array.Resize(ref _positions, count); }
		public void SetPosition(int index, Vector3 position) { _positions[index] = position; }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.HierarchyOrder())
				{
					Camera c = go.activeInHierarchy && go.tag == "MainCamera" ? (Camera)go.FindLocal(typeof(Camera)) : null;
					if (c != null && c.enabled)
						return c;
				}
				return null;
			}
		}
	}
}
