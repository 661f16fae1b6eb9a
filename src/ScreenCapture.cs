/*
 * On Android, captures the current screen as a JPEG and writes it to shared storage under a
 * timestamped name. It then hands the file to another app through an ACTION_SEND intent built with
 * JNI calls. isProcessing stops a second Share call from starting another capture while one is
 * under way.
 */
using System.Collections;
using System.IO;
using UnityEngine;
 
public class ScreenCapture : MonoBehaviour 
{
	private bool isProcessing;

	public void Share()
	{
		if(!isProcessing && Application.platform == RuntimePlatform.Android)
		{
			StartCoroutine(ShareScreenshot());
		}
	}

	private IEnumerator ShareScreenshot()
	{
		isProcessing = true;
		// ReadPixels has to run after the frame finishes rendering; earlier, it may read an
		// incomplete frame.
		yield return new WaitForEndOfFrame();
		try
		{
			Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
			screenTexture.ReadPixels(new Rect(0,0,Screen.width, Screen.height), 0 ,0);
			screenTexture.Apply(); 

			byte[] dataToSave = screenTexture.EncodeToJPG();
			// The texture is destroyed as soon as the JPEG bytes exist, before the steps that can
			// fail.
			Destroy(screenTexture);

			// The timestamp is only accurate to the second, so two captures in the same second
			// share one name, and WriteAllBytes overwrites the earlier file.
			string destination = "/storage/emulated/0/Pictures/Bounce_"
				+ System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".jpg";


			File.WriteAllBytes(destination, dataToSave);
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

			AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://"+destination);
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
			intentObject.Call<AndroidJavaObject>("setType", "text/plain");
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "https://play.google.com/store/apps/details?id=com.sysatix.bounce");

			// setType replaces the earlier text/plain type, so the intent is sent as image/jpeg
			// with the text extra still attached.
			intentObject.Call<AndroidJavaObject>("setType", "image/jpeg");

			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity.Call ("startActivity",intentObject);
		}
		finally
		{
			// Cleared once the activity is started, or when a step before it fails; not when sharing completes.
			isProcessing = false;
		}
	}
}
