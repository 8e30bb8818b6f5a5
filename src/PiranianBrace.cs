/*
 * Stretches a chain sprite between two points and toggles a brace sprite at its end, and sets the
 * render queue start of its panel.
 */
using UnityEngine;

public class PiranianBrace : MonoBehaviour 
{
	[SerializeField]protected UIPanel BasePanel = null;
	[SerializeField]protected Transform BaseTransform = null;
	[SerializeField]protected UISprite ChainSprite = null;
	[SerializeField]protected UISprite BraceSprite = null;

	public int RenderQueue { 
		get{ return BasePanel.startingRenderQueue; }
		// The panel is switched to StartAt mode before the value is stored, so the given number
		// takes effect as the first queue the panel uses.
		set{ BasePanel.renderQueue = UIPanel.RenderQueue.StartAt;
			BasePanel.startingRenderQueue = value;}
	}
	public float minChainLength = 72.0f;

	public void SetChain(Vector2 OriginPos, Vector2 EndPos)
	{
		transform.localPosition = OriginPos;

		//Rotate Object
		var EulerZ = Vector2Extensions.GetAngle(EndPos - OriginPos);
		// Rotating BaseTransform, not this transform, turns the chain toward EndPos while the
		// object stays anchored at OriginPos.
		BaseTransform.localRotation = Quaternion.Euler ( Vector3.forward * EulerZ );

		//Change Chain Length
		var Length = Vector2.Distance (EndPos, OriginPos);
		// Width becomes the rounded distance between the points, so origin (0,0) and end (30,40)
		// give a width of 50.
		ChainSprite.width = Mathf.RoundToInt (Length);
	}

	public void ShowBrace(bool Show){
		BraceSprite.gameObject.SetActive (Show);
	}
}
