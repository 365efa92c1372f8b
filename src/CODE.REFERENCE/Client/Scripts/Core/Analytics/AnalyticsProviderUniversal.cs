using System;
using UnityEngine;

public class AnalyticsProviderUniversal : AnalyticsProvider {
	
	private string appName;
	private string appVersion;
	private string screenRes;
	private string playerID;
	
	private string accountID;
	
	public AnalyticsProviderUniversal(string playerID, string accountID) {
		this.playerID = playerID;
		this.accountID = accountID;
		
		screenRes = Screen.width + "x" + Screen.height;
		appVersion = Game.Version.ToString();
		appName = "TSS1";
	}
	
	protected override bool SendEventToServer(string eventName, string eventData, int eventValue) {		
		
		string encodedEventName = WWW.EscapeURL(eventName);
		string encodedEventData = WWW.EscapeURL(eventData);
		
		string url 		=  "http://www.google-analytics.com/collect"
						 + "?v=1" 			// version must be 1
						 + "&tid=" 			// ga id this is assigned to
										+ this.accountID
						 + "&cid=" 			// client id (== player id)
										+ this.playerID
						 + "&t=event"  		// type of hit (event)
						 + "&an=" 			// app name here sent
										+ this.appName
						 + "&av=" 			// app version here sent
										+ this.appVersion
						 + "&sr="
						 				+ this.screenRes
						 + "&ec=" 			// event category
										+ encodedEventName
						 + "&ea=" 			// event action
										+ encodedEventData
						 + "&el=" 			// event label
										+ this.playerID
						 + "&ev="			// event value
										+ eventValue;
										
		WWW www = new WWW(url);
		
		return www.isDone;
	}
}
