// Stand-in for Unity's rendering, assets and animation: nothing is drawn. Cameras, materials,
// shaders, lights and projectors keep their values (audio is in Audio.cs).
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60;
		public float depth { get; set; }
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public RenderTexture targetTexture { get; set; }

		/// <summary>Draws nothing.</summary>
		public void Render()
		{
		}
	}

	public class Light : Behaviour
	{
	}

	public class Projector : Behaviour
	{
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material material { get; set; }
		public Material[] materials { get; set; } = new Material[0];
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Shader : Object
	{
		public int maximumLOD { get; set; } = -1;
		public static int globalMaximumLOD { get; set; } = -1;
	}

	public class Material : Object
	{
		public Shader shader { get; set; }
	}

	public class TextAsset : Object
	{
		public string text { get; set; }
	}

	public class Animator : Behaviour
	{
		/// <summary>A stable hash of the name (FNV-1a).</summary>
		public static int StringToHash(string name)
		{
			uint hash = 2166136261;
			foreach (char c in name) hash = (hash ^ c) * 16777619;
			return (int)hash;
		}

		public int lastTrigger { get; private set; }

		public void SetTrigger(int id)
		{
			lastTrigger = id;
		}
	}

	public static class QualitySettings
	{
		public static int qualityLevel { get; private set; }

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			qualityLevel = index;
		}
	}

	public static class RenderSettings
	{
		public static Color ambientLight { get; set; }
	}
}
