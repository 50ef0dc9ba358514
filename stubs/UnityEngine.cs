// A plain stand-in for the Unity engine, the host that loads these scripts: only the members that the
// scripts and the example call. It draws and plays nothing; the example does the host's part.
using System;
using System.Collections.Generic;

namespace UnityEngine{
	public class Object{
		public string name;
		public static implicit operator bool (Object o){ return !ReferenceEquals(o, null); }
	}

	/// <summary>
	/// Every object made since the scene was loaded; the host empties it to load a new scene.
	/// </summary>
	public class GameObject : Object{
		public static List<GameObject> all = new List<GameObject>();
		public Transform transform = new Transform();
		private List<Component> components = new List<Component>();
		public GameObject (string name){ this.name = name; all.Add(this); }
		public static GameObject Find (string name){ return all.Find(o => o.name == name); }
		public Component GetComponent (Type type){ return components.Find(type.IsInstanceOfType); }
		public Component AddComponent (Type type){
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			return c;
		}
	}

	public class Component : Object{ public GameObject gameObject; }
	public class MonoBehaviour : Component{ public static void print (object message){ Console.WriteLine(message); } }
	public class Transform{ public Vector3 localScale = new Vector3(1, 1, 1); }
	public class Collider : Component{}
	public class MeshFilter : Component{ public Mesh mesh = new Mesh(); }

	public class MeshRenderer : Component{
		public bool enabled = true;
		public bool castShadows;
		public bool receiveShadows;
		private Material[] slots;
		/// <summary>
		/// Each slot gets its own copy of the material it is given, as the engine does for a renderer.
		/// </summary>
		public Material[] materials{
			get{ return slots; }
			set{ slots = Array.ConvertAll(value, m => new Material(m)); }
		}
	}

	public class Material{
		public Color color = new Color(1, 1, 1, 1);
		public Material (){}
		public Material (Material source){ color = source.color; }
		public bool SetPass (int pass){ return true; }
	}

	public enum MeshTopology{Points,Lines}

	public class Mesh{
		public Vector3[] vertices;
		public Color32[] colors32;
		public int subMeshCount;
		private Dictionary<int, int[]> indices = new Dictionary<int, int[]>();
		public void SetIndices (int[] indices, MeshTopology topology, int submesh){ this.indices[submesh] = indices; }
		public int[] GetIndices (int submesh){ return indices[submesh]; }
		public void RecalculateBounds (){}
	}

	/// <summary>
	/// Keeps the vertices sent between Begin and End, in place of drawing them.
	/// </summary>
	public static class GL{
		public const int LINES = 1;
		public static List<Vector3> vertices = new List<Vector3>();
		public static void Begin (int mode){ vertices.Clear(); }
		public static void Vertex3 (float x, float y, float z){ vertices.Add(new Vector3(x, y, z)); }
		public static void End (){}
	}

	public class AudioClip{
		public float[] data;
		public int frequency;
		public AudioClip (float[] data, int frequency){ this.data = data; this.frequency = frequency; }
		public int samples{ get{ return data.Length; } }
	}

	public class AudioSource : Component{
		public AudioClip clip;
		/// <summary>
		/// The clip's samples that end at Time.time, the clip looping from time 0 and silent before it.
		/// </summary>
		public void GetOutputData (float[] data, int channel){
			long end = (long)((double)Time.time * clip.frequency);
			for (int i = 0; i < data.Length; i++) {
				long n = end - data.Length + i;
				data[i] = n < 0 ? 0 : clip.data[n % clip.samples];
			}
		}
	}

	/// <summary>
	/// Set by the host each frame.
	/// </summary>
	public static class Time{
		public static float time;
		public static float deltaTime;
		public static int frameCount;
	}

	public static class Application{ public static bool runInBackground; }

	public static class Mathf{
		public const float PI = (float)Math.PI;
		public static float Sin (float f){ return (float)Math.Sin(f); }
		public static float Cos (float f){ return (float)Math.Cos(f); }
		public static float Abs (float f){ return Math.Abs(f); }
		public static float Sqrt (float f){ return (float)Math.Sqrt(f); }
	}

	public struct Vector2{
		public float x, y;
		public Vector2 (float x, float y){ this.x = x; this.y = y; }
	}

	public struct Vector3{
		public float x, y, z;
		public static readonly Vector3 zero = new Vector3(0, 0, 0);
		public Vector3 (float x, float y, float z){ this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b){ return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t){
			t = Math.Clamp(t, 0, 1);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
		public override string ToString (){ return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Color{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a){ this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Color32{
		public byte r, g, b, a;
		public Color32 (byte r, byte g, byte b, byte a){ this.r = r; this.g = g; this.b = b; this.a = a; }
	}
}
