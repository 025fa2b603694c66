/*
 * Capture copies the full screen into a texture, encodes it as JPEG, writes it to DevicePath's
 * cache folder and returns the file path. ShareImage hands such a path, a title and SaveLoad's
 * share link to the Android share intent.
 */
using System;
using System.IO;
using UnityEngine;

namespace Utils
{
	/// <summary>
	/// Screen Capture
	/// </summary>
	class ScreenCapture 
	{
		public static string Capture()
		{
			Texture2D tex = new Texture2D(UnityEngine.Screen.width, UnityEngine.Screen.height, TextureFormat.RGB24, true);
			// ReadPixels copies from the active render target, so this must run after the frame
			// has been rendered.
			tex.ReadPixels(new Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height), 0, 0, true); 
			tex.Apply();
			byte[] jpg = tex.EncodeToJPG(); 
			UnityEngine.Object.Destroy(tex);
			// The file name varies only by resolution, so each capture overwrites the previous one
			// of the same size.
			string output = string.Format("{0}/screen_{1}x{2}.jpg", DevicePath.writeableCachePath, UnityEngine.Screen.width, UnityEngine.Screen.height);
			System.IO.File.WriteAllBytes(output, jpg);

			return output;
		}

		public static void ShareImage(string imagepath)
		{
			AndroidSocialGate.StartShareIntent("BRICKS BREAKER WITH FRIENDS", SaveLoad.instance.shareLink, imagepath);
		}
	}
}
