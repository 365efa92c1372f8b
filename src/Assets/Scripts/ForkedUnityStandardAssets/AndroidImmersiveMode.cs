/*
 * Hides the Android status and navigation bars in sticky immersive mode. Start looks up the
 * current activity's window decor view and SDK level through JNI and applies the flags, regaining
 * focus applies them again, and OnDestroy disposes the Java reference.
 */
using UnityEngine;

public class AndroidImmersiveMode : MonoBehaviour {

	const int SYSTEM_UI_FLAG_IMMERSIVE_STICKY = 4096;
	const int SYSTEM_UI_FLAG_HIDE_NAVIGATION = 2;
	const int SYSTEM_UI_FLAG_FULLSCREEN = 4;
	AndroidJavaObject decorView;
	int buildVersion;
		
	
	void Start()
	{
		var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		
		var unityView = unityActivity.Call<AndroidJavaObject>("getWindow");
        decorView = unityView.Call<AndroidJavaObject> ("getDecorView");
		
        var version = new AndroidJavaClass ("android.os.Build$VERSION");
        buildVersion = version.GetStatic<int> ("SDK_INT");
		
		TurnImmersiveModeOn();
	}
	
	void OnApplicationFocus(bool focusStatus)
	{
		if (focusStatus)
		{
			TurnImmersiveModeOn();
		}
	}	
	
	void TurnImmersiveModeOn()
	{
		
		// Below SDK level 19 no flags are set.
		if (buildVersion<19)
		{
			return;
		}

		if(decorView!=null)
		{
			var activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
			// The view call is posted through runOnUiThread so that it runs on the Android UI
			// thread.
			activity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
				decorView.Call("setSystemUiVisibility", SYSTEM_UI_FLAG_IMMERSIVE_STICKY | SYSTEM_UI_FLAG_HIDE_NAVIGATION | SYSTEM_UI_FLAG_FULLSCREEN);
			}));
		}
	}

	void OnDestroy() {
	    if (decorView != null) {
	      decorView.Dispose();
	    }
	}
}
