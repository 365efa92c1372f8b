/*
 * Sends each event to Google Analytics as a single GET on its tracking-pixel endpoint, with all
 * data in query parameters. SendEventToServer clears and refills the shared requestParams table,
 * adds a synthetic cookie string and a packed event string, then joins the table into the URL and
 * starts a WWW request without waiting for it.
 */
using System;
using System.Collections;
using UnityEngine;

public class AnalyticsProviderGoogle : AnalyticsProvider {
	
	private string playerID;
	private string accountID;
	private string domainID;
	
	/// <summary>
	/// Reused across calls and cleared at the start of each send; Hashtable keeps no key order, so
	/// parameter order in the URL is unspecified.
	/// </summary>
	private Hashtable requestParams = new Hashtable();

	public AnalyticsProviderGoogle(string playerID, string accountID, string domainID) {		
		this.playerID = playerID;
		this.accountID = accountID;
		this.domainID = domainID;
	}
	
	protected override bool SendEventToServer(string eventName, string eventData, int eventValue) {
		string levelName = Application.loadedLevelName;
		string eventTitle = eventName;
		string eventDescription = eventData;
		string userID = this.playerID;
		string eventTime = eventValue.ToString();
	
		// The int overload of Random.Range excludes its upper bound, giving 1000000000 to
		// 1999999999; the same value also serves as the hit ID.
		long requestID = UnityEngine.Random.Range(1000000000, 2000000000);
		
		requestParams.Clear();
		requestParams.Add("utmwv", "4.6.5"); // analytics version
		requestParams.Add("utmn", requestID.ToString()); // a request ID, to prevent browser averaging					
		requestParams.Add("utmhn", WWW.EscapeURL(this.domainID)); // host name
		requestParams.Add("utmcs", "ISO-8859-1"); // char set
		requestParams.Add("utmsr", Screen.width + "x" + Screen.height); // screen resolution
		requestParams.Add("utmsc", "24-bit"); // screen color
		requestParams.Add("utmul", "en"); // user language
		requestParams.Add("utmje", "0");
		requestParams.Add("utmfl", "-"); // flash version
		requestParams.Add("utmdt", WWW.EscapeURL(levelName)); // title, used to show the level that the analytics was from
		requestParams.Add("utmhid", requestID.ToString()); // hit id
		requestParams.Add("utmr", "-"); // referer url
		requestParams.Add("utmp", levelName); // page/level name and url
		requestParams.Add("utmac", this.accountID); // account id
		
		string kEquals = "%3D";
		string kPipe = "%7C";
		
		long randomID = UnityEngine.Random.Range(10000000, 99999999);
		
		long epochTime = GetEpochTime();
		
		string uniqueIDString =  randomID + "." + requestID + "."
							   + epochTime + "." +  epochTime + "." + epochTime + ".2"
							   + WWW.EscapeURL(";") + WWW.EscapeURL("+");
		
		string campaignString = "utmcsr" + kEquals + "(direct)" + kPipe
							  + "utmccn" + kEquals + "(direct)" + kPipe
							  + "utmcmd" + kEquals + "(none)" + WWW.EscapeURL(";");
		// Epoch time runs straight into "2.2.2.", so with randomID 12345678 and epoch 500 this
		// starts 12345678.5002.2.2. followed by the campaign string.
		string campaignIDString = randomID + "." + epochTime + "2.2.2." + campaignString;
		
		requestParams.Add("utmcc", "__utma" + kEquals + uniqueIDString + "__utmz" + kEquals + campaignIDString);
	
		// The ID and event value are appended only when a player ID exists; e.g. name a, data b,
		// ID p, value 3 gives 5(a*b*p)(3), and with no ID 5(a*b).
		string userVariablePacket = "5(" + eventTitle + "*" + eventDescription;
		if (userID != null && userID.Length > 0) {
			userVariablePacket += "*" + userID + ")(" + eventTime + ")";
		} else {
			userVariablePacket += ")";
		}
		requestParams.Add("utme", WWW.EscapeURL(userVariablePacket));
		requestParams.Add("utmt", "event");
		
		ArrayList paramList = new ArrayList();
		foreach (var key in requestParams.Keys) {
			paramList.Add(key + "=" + requestParams[key]);
		}
		
		string url = "http://www.google-analytics.com/__utm.gif?" + string.Join("&", (string[])paramList.ToArray(typeof(string)));
		WWW www = new WWW(url);
		
		return www.isDone;
	}
	
	// analytics uses a time system based on this
	private long GetEpochTime() {
		 DateTime currDateTime = System.DateTime.Now;
		 DateTime epochTime = new DateTime(1970, 1, 1, 0, 0, 0);
		 TimeSpan elapsedTime = currDateTime.Subtract(epochTime);
		 // Whole seconds since the Unix epoch, rebuilt from the TimeSpan parts; e.g. 1 day, 2 h, 3
		 // min, 4 s gives (26*60+3)*60+4 = 93784.
		 long displayMinutes = (elapsedTime.Days * 24 + elapsedTime.Hours) * 60 + elapsedTime.Minutes;
		 long seconds = (displayMinutes) * 60 + elapsedTime.Seconds;
		 return seconds;
	}	
}
