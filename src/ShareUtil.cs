/*
 * Saves a PNG screenshot of the main camera's view and builds per-platform share messages.
 * TakeScreenshot renders the camera into the assigned render texture, copies it into a temporary
 * texture and writes it under the persistent data path. The share-text methods fill the stage
 * placeholder with the current level number.
 */
using System;
using System.IO;
using UnityEngine;
using CydeVik.Log;

public class ShareUtil : MonoBehaviour {

	public static readonly string shareSubject = "Choppa";
	public static readonly string shareTitle = "Choppa";
	public static readonly string shareText = "I got to stage {} in @ChoppaGame! #gettothechoppa ";

	public RenderTexture screenshotRenderTexture;

	public void TakeScreenshot() {
		int resWidth = screenshotRenderTexture.width; 
		int resHeight = screenshotRenderTexture.height;

		// Redirects the main camera so the manual Render below draws into the screenshot texture,
		// whose size sets the output resolution.
		Camera.main.targetTexture = screenshotRenderTexture;

		Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
		Camera.main.Render();
		// ReadPixels copies from whichever render texture is active, so this must be set before
		// reading.
		RenderTexture.active = screenshotRenderTexture;
		screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
		// Restores normal rendering; leaving the target set would keep the camera off-screen.
		Camera.main.targetTexture = null;
		RenderTexture.active = null;
		byte[] bytes = screenShot.EncodeToPNG();
		Destroy(screenShot);
		string filename = Application.persistentDataPath + "/screenshot.png";
		File.WriteAllBytes(filename, bytes);
		DebugLog.Log("Took screenshot to: {}", filename);
	}

	public static string ShareTextIOS() {
		string text = shareText.Replace("{}", LevelConfig.levelNumber.ToString());
		return (text + Constants.CHOPPA_IOS_APP_URL);
	}

	public static string ShareTextAndroid() {
		string text = shareText.Replace("{}", LevelConfig.levelNumber.ToString());
		return (text + Constants.CHOPPA_ANDROID_APP_URL);
	}
}
