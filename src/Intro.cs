/*
 * Draws a full-screen intro texture whose opacity follows a timer, then loads the main_menu scene
 * after six seconds or as soon as a key or touch arrives.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Intro : MonoBehaviour
{
	public Texture IntroTexture;

	public float fadeSpeed = 0.1f;

	public int drawDepth = -1000;

	private float wait;

	private float alpha;

	/// <summary>
	/// The sign flips every fade phase below: -1 makes the first phase raise alpha, and fadeOut
	/// reverses that.
	/// </summary>
	private float fadeDir = -1f;

	private bool isLoading;

	private void FixedUpdate()
	{
		if (isLoading)
		{
			return;
		}
		wait += Time.fixedDeltaTime;
		if (Input.touches.Length > 0 || Input.anyKey)
		{
			// Forcing the timer to 6 makes the check below load the menu on this same step.
			wait = 6f;
		}
		if (wait >= 6f)
		{
			// Once set, both methods return early, so nothing runs again after the load request.
			isLoading = true;
			SceneManager.LoadScene("main_menu");
		}
	}

	private void OnGUI()
	{
		if (isLoading)
		{
			return;
		}
		// With fadeDir -1, alpha rises at fadeSpeed per second before 1.7 s, falls at twice that
		// rate from 1.7 to 3.5 s, and rises at double rate from 3.5 to 6 s, clamped to 0..1.
		if (wait >= 1.7f)
		{
			if (wait >= 3.5f && wait <= 6f)
			{
				alpha -= fadeDir * fadeSpeed * Time.deltaTime * 2f;
				alpha = Mathf.Clamp01(alpha);
			}
			else
			{
				alpha += fadeDir * fadeSpeed * Time.deltaTime * 2f;
				alpha = Mathf.Clamp01(alpha);
			}
		}
		else
		{
			alpha -= fadeDir * fadeSpeed * Time.deltaTime;
			alpha = Mathf.Clamp01(alpha);
		}
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
		GUI.depth = drawDepth;
		GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), IntroTexture);
	}

	public void fadeIn()
	{
		fadeDir = -1f;
	}

	public void fadeOut()
	{
		fadeDir = 1f;
	}
}
