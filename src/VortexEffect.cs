/*
 * Passes each camera image through ImageEffects.RenderDistortion with the inherited material and
 * this component's angle, centre and radius, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu ("Image Effects/Vortex")]
public class VortexEffect : ImageEffectBase {
	public Vector2 radius  = new Vector2(0.4f,0.4f);
	public float  angle  = 50;
	public Vector2 center = new Vector2(0.5f,0.5f);

	void OnRenderImage (RenderTexture source, RenderTexture destination) {
		ImageEffects.RenderDistortion (material, source, destination, angle, center, radius);
	}
}
