/*
 * Adds animation events to a named clip that call the private Dispatcher method, which forwards
 * each event's string by SendMessage to the GameObject passed in the most recent AddEventListener
 * call.
 */
using UnityEngine;

public class AnimationEventDispatcher : MonoBehaviour
{
    private GameObject destinationObject;
	
	public void AddEventListener(GameObject listener, string listenerFunction,
	                             string animationName, float animationTime)
	{
		destinationObject = listener;
		AnimationEvent animEvent = new AnimationEvent();
		
		if(animEvent != null)
		{
			animEvent.functionName = "Dispatcher";
			animEvent.time = animationTime;
			// The listener's method name travels in the event's string parameter, so Dispatcher
			// receives it as its argument.
			animEvent.stringParameter = listenerFunction;
			
			if(animation[animationName] != null)
			{
				animation[animationName].clip.AddEvent(animEvent);
			}
		}
	}
	
	private void Dispatcher(string functionName)
	{
		if(destinationObject != null)
		{
			destinationObject.SendMessage(functionName);
		}
	}
}
