// Stand-in for the engine's standard image-effect helpers that the sepia, twirl and vortex effects
// derive from and call. The shader is a blank placeholder; the material keeps the values set on it.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour {
	public Shader shader = new Shader { name = "Shader" };
	private Material m_Material;

	protected Material material {
		get {
			if(m_Material == null)
				m_Material = new Material(shader);
			return m_Material;
		}
	}
}

public static class ImageEffects {
	/// <summary>
	/// Puts the angle and the centre and radius on the material, then blits through it.
	/// </summary>
	public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius) {
		material.SetFloat("_Angle", angle);
		material.SetVector("_CenterRadius", new Vector4(center.x, center.y, radius.x, radius.y));
		Graphics.Blit(source, destination, material);
	}
}
