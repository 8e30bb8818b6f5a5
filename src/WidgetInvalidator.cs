/*
 * Invalidates its widget, and optionally the widget's children, every frame so the widget is
 * rebuilt.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class WidgetInvalidator : MonoBehaviour
{
	private UIWidget widget;
    public bool includeChildren = true;
	
	public void Awake(){
		widget = GetComponent<UIWidget>();
	}
	
	public void Update(){
		if(widget != null){
			widget.Invalidate(includeChildren);
            
		}
	}
}
