/*
 * Applies the set quality level at start, and switches to full-screen at the given resolution
 * unless it is left at zero.
 */
using UnityEngine;

public class Settings : MonoBehaviour
{
	[Header("Graphics Settings")]
	public int qualityLevel;

	public Vector2 resolution = Vector2.zero;

	private void Start()
	{
		QualitySettings.SetQualityLevel(qualityLevel);
		if (resolution != Vector2.zero)
		{
			Screen.SetResolution((int)resolution.x, (int)resolution.y, true);
		}
	}
}
