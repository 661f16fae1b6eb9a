// Stand-in for the Unity engine's parts: Rigidbody (moved by EngineHost each frame), Collider (a
// sphere of the given radius), renderer, material, sound and particles. A renderer and a device are
// not rebuilt: AudioSource.Play prints the sound, and the Android bridge (AndroidJavaClass,
// AndroidJavaObject) prints each call. Texture2D keeps its RGB24 pixels; ReadPixels copies what the
// stand-in screen holds, which, as nothing draws on it, is black, and EncodeToJPG writes a real
// baseline JPEG with the BitMiracle.LibJpeg.NET package.
using System;
using System.IO;
using System.Linq;
using BitMiracle.LibJpeg;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool useGravity;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		internal void Move(float dt)
		{
			if (useGravity)
			{
				velocity = velocity + new Vector3(0f, -9.81f * dt, 0f);
			}
			position = position + velocity * dt;
			rotation = Quaternion.Euler(rotation.eulerAngles + angularVelocity * dt);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public float radius = 0.5f;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Material : Object
	{
		public Color color = Color.white;

		public Material(string name)
		{
			this.name = name;
		}
	}

	public class AudioClip : Object
	{
		public float length;

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public void Play()
		{
			Console.WriteLine("Sound: " + (clip != null ? clip.name : name));
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}
	}

	public class Sprite : Object
	{
	}

	public class Font : Object
	{
	}

	public enum TextureFormat { RGB24 }

	public class Texture2D : Object
	{
		readonly int width;
		readonly int height;
		readonly byte[] pixels;

		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 3];
		}

		/// <summary>Copies the screen's rectangle to (destX, destY); the stand-in screen is all black.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			int rowLength = Math.Min((int)source.width, width - destX) * 3;
			for (int y = destY; y < Math.Min(destY + (int)source.height, height); y++)
			{
				Array.Clear(pixels, (y * width + destX) * 3, rowLength);
			}
		}

		public void Apply()
		{
		}

		/// <summary>The pixels as a JPEG; row 0 is the bottom one, as in Unity, so it is written last.</summary>
		public byte[] EncodeToJPG()
		{
			SampleRow[] rows = new SampleRow[height];
			for (int y = 0; y < height; y++)
			{
				byte[] row = new byte[width * 3];
				Array.Copy(pixels, (height - 1 - y) * width * 3, row, 0, row.Length);
				rows[y] = new SampleRow(row, width, 8, 3);
			}
			using (JpegImage image = new JpegImage(rows, Colorspace.RGB))
			using (MemoryStream stream = new MemoryStream())
			{
				image.WriteJpeg(stream);
				return stream.ToArray();
			}
		}
	}

	public class AndroidJavaObject
	{
		protected readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			Print("new " + className, args);
		}

		protected AndroidJavaObject(string className, bool quiet)
		{
			this.className = className;
		}

		protected static void Print(string call, object[] args)
		{
			Console.WriteLine("Android: " + call + "(" + string.Join(", ", args.Select(a => a is AndroidJavaObject o ? o.className : a)) + ")");
		}

		protected static T Result<T>(string name)
		{
			if (typeof(T) == typeof(string))
			{
				return (T)(object)name;
			}
			return typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)) ? (T)(object)new AndroidJavaObject(name, true) : default(T);
		}

		public void Call(string methodName, params object[] args)
		{
			Print(className + "." + methodName, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			Print(className + "." + methodName, args);
			return Result<T>(className + "." + methodName + "()");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true)
		{
		}

		public T GetStatic<T>(string fieldName)
		{
			return Result<T>(className + "." + fieldName);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			Print(className + "." + methodName, args);
			return Result<T>(className + "." + methodName + "()");
		}
	}
}
