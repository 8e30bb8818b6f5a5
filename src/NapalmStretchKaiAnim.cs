/*
 * Holds inspector-assigned references for an effect: two GameObjects, a UISpriteAnimation and two
 * scale vectors.
 */
using UnityEngine;
using Beltelio;

public class NapalmStretchKaiAnim : MonoBehaviour {

	public GameObject		objDownAEffect;
	public GameObject		objAnimAEffect;
	public UISpriteAnimation uISpriteAnimationAEffect ;
	[SerializeField]
	Vector3 scaleAEffect ;
	[SerializeField]
	Vector3 scaleDownAEffect ;

	void Start() {

	}

	void Update() {
	}

	void OnEnable() {
	}

	void OnDestroy() {
	}
}
