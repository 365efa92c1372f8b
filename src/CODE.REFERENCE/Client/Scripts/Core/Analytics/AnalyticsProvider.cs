/// <summary>
/// Base for analytics back ends; SendEvent forwards to SendEventToServer, whose default sends
/// nothing and returns false.
/// </summary>
public abstract class AnalyticsProvider {
		
	protected AnalyticsProvider() {
	}

	public void SendEvent(string eventName, string eventData, int eventValue) {
		SendEventToServer(eventName, eventData, eventValue);	
	}
	
	protected virtual bool SendEventToServer(string eventName, string eventData, int eventValue) {
		return false;
	}
}
