/*
 * On click, finds the link under the last UICamera hit in this object's label and opens it through
 * InAppLinkManager. Clicks that miss a link, or objects with no label, do nothing.
 */
using UnityEngine;

public class OpenURLOnClickEx : MonoBehaviour
{
	private void OnClick()
	{
		UILabel component = base.GetComponent<UILabel>();
		if (component != null)
		{
			string urlAtPosition = component.GetUrlAtPosition(UICamera.lastHit.point);
			if (!string.IsNullOrEmpty(urlAtPosition))
			{
				InAppLinkManager.instance.OpenLink(urlAtPosition, null, null);
			}
		}
	}
}
