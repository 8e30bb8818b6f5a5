/*
 * Debug UI that draws a top-right Play Effect button to restart the first ParticleSystem under a
 * serialized root.
 */
using UnityEngine;

public class EffectManager : MonoBehaviour {

	#region Serialize

	[SerializeField]
    GameObject ObjEffectObjectsRoot;

	#endregion

	#region Private members

	private ParticleSystem effect;

	#endregion

	#region MonoBehaviour

	// Use this for initialization
	void Start () {

        if (ObjEffectObjectsRoot == null)
            Debug.LogError("Effect root miss conferrence");
	}
	
	// Update is called once per frame
	void Update () {
	}

    void OnGUI()
    {
        // The lookup runs on each GUI pass until a ParticleSystem is found.
        if (effect == null && ObjEffectObjectsRoot != null)
        {
            effect = ObjEffectObjectsRoot.GetComponentInChildren<ParticleSystem>();
        }

        if (effect != null && GUI.Button(new Rect(Screen.width - 100, 0, 100, 50), "Play Effect"))
        {
            // Clearing and stopping a running effect first makes Play restart it with no leftover
            // particles.
            if (effect.isPlaying)
            {
                effect.Clear();
                effect.Stop();
            }
            effect.Play();
        }
    }

	#endregion
}
