/*
 * When SendMessage runs and a handler is subscribed, raises message with this component's
 * GameObject.
 */
using UnityEngine;

public class EventDispatcher : MonoBehaviour
{
	
	public delegate void EventHandler(GameObject e);
	
	public  event EventHandler message;
	
	void SendMessage()
	{
		if (message != null) {
			message(this.gameObject);
		}
    }
}
