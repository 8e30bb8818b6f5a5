using UnityEngine;

/// <summary>
/// This class binds 2 Animations.
/// Pressed/DisPressed Animation
/// </summary>
public class ButtonAnimationSwitch : MonoBehaviour {
    [SerializeField]
    private MonoBehaviour notPressedAnimation;

	#region Method
	void OnPress(bool isDown)
	{
		if(!enabled)
			return;
		
		notPressedAnimation.enabled = !isDown;
	}
	#endregion Method
}
