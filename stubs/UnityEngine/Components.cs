// Stand-in for the Unity engine's built-in components and assets: cameras, renderers and materials, textures, colliders, lens flares, sound, animation, text meshes and the TiltShift image effect. They hold their state and draw or play nothing.
using System.Collections.Generic;
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		// Orthographic, one world unit a pixel, looking down z from the camera's position
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 onScreen = new Vector3(position.x - Screen.width * 0.5f, position.y - Screen.height * 0.5f, -1000f);
			return new Ray(transform.TransformPoint(onScreen), transform.rotation * Vector3.forward);
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;

		public Material() { }
		public Material(Material source) { name = source.name + " (Instance)"; color = source.color; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		[SerializeField] Material[] _materials = new Material[0];
		readonly HashSet<Material> _own = new HashSet<Material>();

		public Material sharedMaterial { get { return _materials.Length > 0 ? _materials[0] : null; } }
		public Material[] sharedMaterials { get { return (Material[])_materials.Clone(); } set { _materials = (Material[])value.Clone(); } }

		// The renderer's own copy on first use, so that a shared material asset never changes
		public Material material
		{
			get { return materials.Length > 0 ? _materials[0] : null; }
			set
			{
				if (_materials.Length == 0)
					_materials = new Material[1];
				_materials[0] = value;
			}
		}

		public Material[] materials
		{
			get
			{
				for (int i = 0; i < _materials.Length; i++)
				{
					if (_materials[i] != null && !_own.Contains(_materials[i]))
					{
						_materials[i] = new Material(_materials[i]);
						_own.Add(_materials[i]);
					}
				}
				return (Material[])_materials.Clone();
			}
			set { sharedMaterials = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class Texture : Object
	{
		public int width, height;
	}

	public enum TextureFormat { RGB24 }

	public class Texture2D : Texture
	{
		readonly byte[] _pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			_pixels = new byte[width * height * 3];
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		// Nothing is drawn here: the screen read is blank, and the pixels stay black
		public void ReadPixels(Rect source, int destX, int destY) { }

		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			using (MemoryStream png = new MemoryStream())
			{
				new ImageWriter().WritePng(_pixels, width, height, ColorComponents.RedGreenBlue, png);
				return png.ToArray();
			}
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }

		public string text { get; private set; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size, center;
	}

	public class LensFlare : Behaviour
	{
		public Color color;
	}

	public class AudioClip : Object
	{
		public float length;
	}

	// Plays nothing: it is playing for the clip's length after Play
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		float _until = -1f;

		public bool isPlaying { get { return Time.time < _until; } }

		public void Play() { _until = Time.time + (clip != null ? clip.length : 0f); }
	}

	public class Animation : Behaviour
	{
		public bool isPlaying { get { return false; } }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	// The Standard Assets' tilt-shift image effect: draws nothing here
	public class TiltShift : MonoBehaviour { }
}
