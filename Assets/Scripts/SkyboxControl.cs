/*
 * Swaps the scene skybox and its single lightmap together, using the same index into two arrays
 * set in the inspector.
 */
using UnityEngine;

public class SkyboxControl : MonoBehaviour {

	public Material[] SkyboxMaterials;
	public Texture2D[]  LightmapMaterials;
	
	private int Index;
	
	public void setSkybox(int nIndex)
	{
		Index = nIndex;
		if(SkyboxMaterials.Length < 1)
		{
			return;
		}
		RenderSettings.skybox = SkyboxMaterials[Index];
		UnityEngine.LightmapSettings.lightmapsMode = LightmapsMode.NonDirectional;
		LightmapData[]  objLightmapData = new LightmapData[1];
		objLightmapData[0] = new LightmapData();
		objLightmapData[0].lightmapFar = LightmapMaterials[Index];
		LightmapSettings.lightmaps = objLightmapData;
	}
	
	/// <summary>
	/// Converts 0–255 channel values to Unity's 0–1 range, so 255 gives 1.0 and 51 gives 0.2.
	/// </summary>
	Color Color256(int rr, int gg, int bb, int aa)
	{
		return new Color(rr/255f, gg/255f, bb/255f, aa/255f);
	}
}
