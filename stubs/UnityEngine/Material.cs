// Stand-in for Unity's UnityEngine.Material: keeps its properties, draws nothing; enough for the game's scripts to run.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		internal Object owner;

		public Shader shader { get; set; }

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			properties = new Dictionary<string, object>(source.properties);
		}

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }

		T Get<T>(string name) => properties.TryGetValue(name, out object v) ? (T)v : default(T);

		public bool HasProperty(string name) => properties.ContainsKey(name);
		public void SetFloat(string name, float value) { properties[name] = value; }
		public float GetFloat(string name) => Get<float>(name);
		public void SetColor(string name, Color value) { properties[name] = value; }
		public Color GetColor(string name) => Get<Color>(name);
		public void SetTexture(string name, Texture value) { properties[name] = value; }
		public Texture GetTexture(string name) => Get<Texture>(name);
		public void SetTextureOffset(string name, Vector2 value) { properties[name + "_ST"] = value; }
		public Vector2 GetTextureOffset(string name) => Get<Vector2>(name + "_ST");
	}
}
