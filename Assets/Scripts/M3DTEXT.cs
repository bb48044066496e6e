using UnityEngine;

/// <summary>
/// Sits on a 3D text object of the achievement UI and colours its TextMesh.
/// </summary>
public class M3DTEXT : MonoBehaviour
{
	/// <summary>
	/// iRGB is 0xRRGGBB; the colour is opaque.
	/// </summary>
	public void SetTextColor(uint iRGB)
	{
		GetComponent<TextMesh>().renderer.material.color = new Color(((iRGB >> 16) & 0xFF) / 255f, ((iRGB >> 8) & 0xFF) / 255f, (iRGB & 0xFF) / 255f, 1);
	}
}
