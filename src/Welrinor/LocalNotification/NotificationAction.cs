namespace Welrinor.LocalNotification
{
	/// <summary>
	/// Certain notifications may contain platform specific actions which can be taken by the user. Market GameObject name and method for callback.
	/// </summary>
 	public class NotificationAction
 	{
		/// <summary>
		/// The identifier used to implement the action on the application side 
		/// </summary>
 		public string Identifier;

 		/// <summary>
		/// The title which is displayed as button on the notification window 
		/// </summary>
		public string Title;
		
		/// <summary>
		/// The url of the icon which is used for the button in the notification window
		/// </summary>
 		public string Icon;

 		/// <summary>
		/// Whether the app should be launched after user interaction with the button or not 
		/// </summary>
 		public bool Foreground = true;

 		/// <summary>
		/// The event will be broadcasted to this GameObject
		/// </summary>
		public string GameObject;

 		/// <summary>
		/// The method to be called from the event
		/// </summary>
		public string HandlerMethod;


 		public NotificationAction(string identifier, string title, UnityEngine.MonoBehaviour handler, string handlerMethod)
 		{
 			Identifier = identifier;
 			Title = title;
			// With a null handler, GameObject and HandlerMethod stay null and the event has no
			// broadcast target.
			if(handler != null) {
				// Stores only the object's name, so the target is found by name when the event
				// fires; renaming or duplicating that object changes which one receives it.
				GameObject = handler.gameObject.name;
				// Kept only alongside a handler, since a method name is useless without a target
				// object.
				HandlerMethod = handlerMethod;
			}
 		}
	}

}
