/*
 * Opens the link under the click point on the attached label, or else sends a click message to a
 * serialized target object when no link is hit.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class OpenURLOnClick : MonoBehaviour 
{
	public const string OnClickMessage = "OnClickLabel";
	
	[SerializeField]
	private GameObject targetObject;

	public void OnClick()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null) 
		{
			string url = label.GetUrlAtPosition(UICamera.lastHit.point);
			if (!string.IsNullOrEmpty(url)) 
			{
				Application.OpenURL(url);
			}
			else
			{
				// DontRequireReceiver keeps this silent when the target has no matching method.
				targetObject.SendMessage (OnClickMessage, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
