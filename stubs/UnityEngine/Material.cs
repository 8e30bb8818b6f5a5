// Stand-in for UnityEngine.Material: keeps its shader, texture, colour and named values for the code to
// read back; draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		int queue = -1;

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			queue = source.queue;
			foreach (var kv in source.values) values[kv.Key] = kv.Value;
			name = source.name;
		}

		public Shader shader { get; set; }
		public int renderQueue { get { return queue >= 0 || shader == null ? queue : shader.renderQueue; } set { queue = value; } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public bool HasProperty(string name) { return values.ContainsKey(name); }
		public void SetFloat(string name, float value) { values[name] = value; }
		public float GetFloat(string name) { return values.TryGetValue(name, out var v) && v is float f ? f : 0f; }
		public void SetColor(string name, Color value) { values[name] = value; }
		public Color GetColor(string name) { return values.TryGetValue(name, out var v) && v is Color c ? c : Color.white; }
		public void SetTexture(string name, Texture value) { values[name] = value; }
		public Texture GetTexture(string name) { return values.TryGetValue(name, out var v) ? v as Texture : null; }
	}
}
