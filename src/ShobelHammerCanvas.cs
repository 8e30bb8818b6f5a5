using UnityEngine;

/// <summary>
/// This component defines no behaviour.
/// </summary>
public class ShobelHammerCanvas : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
