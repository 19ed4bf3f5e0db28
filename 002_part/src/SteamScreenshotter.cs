/*
 * Answers Steam's screenshot request by capturing the rendered frame and sending it to the Steam
 * screenshot library. OnEnable registers the handlers, and OnScreenshotRequested starts
 * WriteScreenshot. WriteScreenshot reads the screen into a texture, encodes it as PNG and passes
 * the bytes to SteamScreenshots.WriteScreenshot.
 */
using UnityEngine;
using System.Collections;
using Steamworks;

public class SteamScreenshotter : MonoBehaviour
{
		ScreenshotHandle screenshotHandle;
		bool m_Hooked = false;
		// Held here so that the callbacks stay registered while enabled; OnDisable releases them.
		Callback<ScreenshotReady_t> screenshotReady;
		Callback<ScreenshotRequested_t> screenshotRequested;
	
		public void OnEnable () {
				screenshotReady = new Callback<ScreenshotReady_t>(OnScreenshotReady);
				screenshotRequested = new Callback<ScreenshotRequested_t>(OnScreenshotRequested);
		}

		public void OnDisable () {
				screenshotReady.Dispose();
				screenshotRequested.Dispose();
		}
	
		IEnumerator WriteScreenshot()
		{
				// ReadPixels copies from the current render target, so waiting for the end of the
				// frame makes it capture the finished image.
				yield return new WaitForEndOfFrame();
				Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
				texture.ReadPixels( new Rect(0, 0, Screen.width, Screen.height), 0, 0 );
				texture.Apply();
				Color[] pixels = texture.GetPixels();
				byte[] RGB = new byte[pixels.Length * 3];
				int i = 0;
				int c = 0;
				while(i < RGB.Length)
				{
						// Scales each channel from 0 to 1 into a byte, three bytes per pixel; a
						// red of 0.5 becomes 127 after truncation.
						RGB[i] = (byte)(pixels[c].r * 255);
						RGB[i+1] = (byte)(pixels[c].g * 255);
						RGB[i+2] = (byte)(pixels[c].b * 255);
						i = i + 3;
						c++;
				}

				byte[] bytes = texture.EncodeToPNG();
				Destroy(texture);

				UnityEngine.Debug.Log("PNG SIZE : " + bytes.Length);

				screenshotHandle = SteamScreenshots.WriteScreenshot(bytes, (uint)bytes.Length, Screen.width, Screen.height);
				print("SteamScreenshots.WriteScreenshot(" + RGB + ", " + (uint)RGB.Length + ", " + Screen.width + ", " + Screen.height + ") : " + screenshotHandle);
		}

		IEnumerator AddScreenshotToLibrary()
		{
				// Checks once per frame until screenshot.png exists in Application.dataPath, then
				// adds it to the library once and stops.
				for(;;)
				{
						if(System.IO.File.Exists(Application.dataPath + "/screenshot.png"))
						{
								screenshotHandle = SteamScreenshots.AddScreenshotToLibrary(Application.dataPath + "/screenshot.png", string.Empty, Screen.width, Screen.height);
								print("SteamScreenshots.AddScreenshotToLibrary(\"screenshot.png\", \"\", " + Screen.width + ", " + Screen.height + ") : " + screenshotHandle);
								yield break;
						}
						yield return null;
				}
		}

		void OnScreenshotReady(ScreenshotReady_t pCallback)
		{
		}

		void OnScreenshotRequested(ScreenshotRequested_t pCallback)
		{
				StartCoroutine(WriteScreenshot());
		}
}
