/*
 * Each frame, shifts the slider foreground left as its value drops below startFixFrom, reaching
 * deltaX at zero.
 */
using UnityEngine;

public class SliderPosFix : MonoBehaviour {

	[SerializeField]
	UISlider _slider;

	[SerializeField]
    public float deltaX;

	[SerializeField]
    public float startFixFrom;

	Transform fgTrans;
	Vector3 originPosition;

	void Awake () {
		fgTrans = _slider.foregroundWidget.transform;
		originPosition = fgTrans.localPosition;
	}
	
	void LateUpdate () {
		if(_slider.value <= startFixFrom){
			// Linear ramp: with deltaX 10 and startFixFrom 0.2, a value of 0.1 gives 10 × 0.1 /
			// 0.2 = 5.
			var detlaFixed = deltaX * (startFixFrom - _slider.value ) / startFixFrom;
			fgTrans.localPosition = originPosition - new Vector3(detlaFixed, 0, 0);
		}else{
			fgTrans.localPosition = originPosition;
		}
	}
}
