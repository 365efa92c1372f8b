/*
 * Picks one analytics provider per platform at startup and routes every game event to it through
 * static calls. Start must run first: it builds the provider from the player ID, then records two
 * boot events describing hardware and software. RecordEvent drops events in the editor and when
 * offline, and does nothing while no provider exists.
 */
using System;
using UnityEngine;

public class AnalyticsEngine {
	
	private static AnalyticsProvider provider = null;
	
	public static void Start() {
		string playerID = LicenseEngine.GetPlayerID();
		if (Device.GetIsIphone()) {
			provider = new AnalyticsProviderGoogle(playerID, "UA-00000000-1", "127.0.0.1");	
		}
		if (Device.GetIsAmazon()) {
			provider = new AnalyticsProviderUniversal(playerID, "UA-00000000-3");	
		}
		else if (Device.GetIsAndroid()) {
			provider = new AnalyticsProviderUniversal(playerID, "UA-00000000-2");
		}				
		// Height precedes width: 4 cores on a 1080-wide, 1920-high screen gives
		// DeviceName/4/1920x1080.
		string hardware = Device.GetDeviceName() + "/" + SystemInfo.processorCount.ToString() + "/" + Screen.height.ToString() + "x" + Screen.width.ToString();
		RecordEvent("game.boot.hw", hardware);
		
		string software = SystemInfo.operatingSystem + "/" + Game.Version.ToString();
		RecordEvent("game.boot.sw", software);
	}
	
	public static void RecordEvent(string eventName, string eventData) {		
		RecordEvent(eventName, eventData, 0);
	}
	
	public static void RecordEvent(string eventName, string eventData, int eventValue) {
		if (Application.isEditor) {
			// Comment out this in-editor check if you'd like to see events in Google Analytics while in editor.  
			return;
		}
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			return;
		}		
		if (provider != null) {
			provider.SendEvent(eventName, eventData, eventValue);
		}
	}	
}
