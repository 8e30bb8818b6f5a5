// Stand-in for UnityEngine.Renderer: keeps what the code sets and reads back; draws nothing.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Bounds bounds { get; set; }
		public int sortingOrder { get; set; }

		/// <summary>The shared materials; reading material gives this renderer its own copy of the first, as the engine does.</summary>
		public Material[] sharedMaterials { get; set; } = new Material[0];
		public Material sharedMaterial
		{
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set { sharedMaterials = new[] { value }; }
		}

		bool ownMaterials;
		public Material[] materials
		{
			get
			{
				if (!ownMaterials)
				{
					var own = new Material[sharedMaterials.Length];
					for (int i = 0; i < own.Length; i++) own[i] = sharedMaterials[i] != null ? new Material(sharedMaterials[i]) : null;
					sharedMaterials = own;
					ownMaterials = true;
				}
				return sharedMaterials;
			}
			set { sharedMaterials = value; ownMaterials = true; }
		}

		public Material material
		{
			get { var m = materials; return m.Length > 0 ? m[0] : null; }
			set { materials = new[] { value }; }
		}
	}
}
