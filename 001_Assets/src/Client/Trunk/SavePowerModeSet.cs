/*
 * Dims the screen after a long stretch without touch input, then brightens it again on the next
 * touch. Start records the screen size, turns the mode on and stops the device from sleeping.
 * While mySetValue is above zero, Update restarts a once-per-second countdown on each
 * single-finger touch. When CoolTimeStart runs the countdown out, it drops brightness to 0.1 and
 * shows the mask. The next touch then sets 30 fps and brightness 0.5 and clears isSaveMode.
 */
using UnityEngine;
using UnityEngine.UI;

public class SavePowerModeSet : MonoBehaviour
{

	/// <summary>
	/// Countdown length in CoolTimeStart ticks, and one tick runs per second.
	/// </summary>
	private const int myTime = 43200;

	public static int mySetValue;//1 progress
	
	public static int scWidth;
	public static int scHeight;
	
	public static bool isSaveMode;
	
	public Button maskImg;

	private int coolTime = myTime; //12H

	// Use this for initialization
	void Start ()
	{
		scWidth = Screen.width;
		scHeight = Screen.height;
		InitSet();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(mySetValue > 0)  
		{
			if(Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Began)
			{
				// Clears the running countdown first; otherwise each touch would stack another
				// repeating invocation and the timer would tick several times per second.
				CancelInvoke(); 
				coolTime = myTime;
				
				InvokeRepeating("CoolTimeStart", 1, 1);
				if(isSaveMode)  
				{   
					ControlFps(30); 
					SetApplicationBrightnessTo(0.5f);
					isSaveMode = false;
				}
				
				
			}
		}
		else
		{
			CancelInvoke();
		}
		
	}
	
	public static void SetModeSetValue(int setValue)
	{
		mySetValue = setValue;
	}
	
	public void SetApplicationBrightnessTo(float Brightness)
	{
		
		AndroidJavaObject Activity = null;
		// Brightness is set through the current Android activity's window attributes, and that
		// change must run on the Android UI thread.
		Activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
		Activity.Call("runOnUiThread", new AndroidJavaRunnable( () => {
			
		 var window = Activity.Call<AndroidJavaObject>("getWindow");
		 var attributes = window.Call<AndroidJavaObject>("getAttributes");
		 attributes.Set("screenBrightness",Brightness);
		 window.Call("setAttributes",attributes);
		
		}));
	}
	
	public static void SetApplicationResolution()
	{
		// Scales both sides to 60%, e.g. 1920x1080 becomes 1152x648.
		int sw = (int)(scWidth*0.6f);
		int sh = (int)(scHeight*0.6f);

		Screen.SetResolution (sw,sh, true);
	}
	public static void RestoreResolution()
	{
		int sw = scWidth;
		int sh = scHeight;

		Screen.SetResolution (sw,sh, true);
	}
	
	public void ControlFps(int needFps)
	{
		Application.targetFrameRate = needFps;
	}
	
	public void ClosScreenSleep()
	{
		// -1 is Unity's never-sleep value for the screen timeout.
		Screen.sleepTimeout = -1;
	}
	
	#region set progress mode
	
	public void CoolTimeStart()
	{
		coolTime = coolTime - 1;
		if(coolTime <= 0)
		{
			SetApplicationBrightnessTo(0.1f);
			isSaveMode = true;
			maskImg.gameObject.SetActive(true);
			// Stops the countdown at zero; Update starts it again on the next touch.
			CancelInvoke();  
		}
	}
	#endregion
	
	public void InitSet()
	{
		mySetValue = 1;
		maskImg.gameObject.SetActive(false);
		ClosScreenSleep();
	}
	
	public void CanTouch()
	{
		maskImg.gameObject.SetActive(false);
	}
}
