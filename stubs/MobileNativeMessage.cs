// Stand-in for the phone's native pop-up of the native plug-in: prints its title and message.
using UnityEngine;

public class MobileNativeMessage {
	public MobileNativeMessage(string title, string message) {
		Engine.show("message " + title + ": " + message);
	}
}
