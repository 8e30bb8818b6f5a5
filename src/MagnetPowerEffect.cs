/*
 * Stretches a magnet sprite between two characters. Update aims this transform along the line from
 * A to B. It scales x so the sprite spans their distance times magnetScaleX, and sets the back
 * light's y scale to the inverse of that ratio. StartAnimation hides the back light and tweens
 * magnetScaleX from 0 to 1 over 0.2 s, then reactivates the back light when the tween completes.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using System.Collections.Generic;

public class MagnetPowerEffect : MonoBehaviour
{
	[SerializeField]
	private UISprite magnetPowerSprite;
	[SerializeField]
	private GameObject backLightObj;

	private ChrStatus chrStatusA;
	private ChrStatus chrStatusB;

    /// <summary>
    /// A public property, so HOTween can tween it by the name "magnetScaleX".
    /// </summary>
    public float magnetScaleX { get; set; }

    public void SetChrStatuses(ChrStatus chrStatusA, ChrStatus chrStatusB)
    {
		this.chrStatusA = chrStatusA;
		this.chrStatusB = chrStatusB;
    }
	
	public IEnumerator StartAnimation()
	{
		backLightObj.SetActive(false);

		magnetScaleX = 0;
		var tweener = Holoville.HOTween.HOTween.To(this, 
		                                            0.2f, 
		                                            new TweenParms().Prop("magnetScaleX", 1f)
		                                            .OnComplete(() => {   
			backLightObj.SetActive(true);
		}));
		yield return StartCoroutine(tweener.WaitForCompletion());
	}

    public void Update()
    {
        if (chrStatusA != null && chrStatusB != null)
        {
			// Each position adds the character's G_TransChara local offset to nowpos before the
			// direction is taken.
			var aPos = chrStatusA.nowpos + chrStatusA.chrBall.G_TransChara.localPosition;
            var bPos = chrStatusB.nowpos + chrStatusB.chrBall.G_TransChara.localPosition;
            var dir = (bPos - aPos);
            this.transform.localRotation = Quaternion.Euler(0, 0, dir.ToVector2().GetAngle());
            
			// Example: a distance of 300, a sprite height of 100 and a magnetScaleX of 0.5 give an
			// x scale of 1.5.
			var magnetSizeRatio = dir.magnitude / magnetPowerSprite.localSize.y * magnetScaleX;
            this.transform.localScale = new Vector3(magnetSizeRatio, 1, 1);
            backLightObj.transform.localScale = new Vector3(1, 1 / magnetSizeRatio, 1);
        }
    }
}
