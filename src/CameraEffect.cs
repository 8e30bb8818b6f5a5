/*
 * On each left mouse press seen in FixedUpdate, clones the particle_tuch prefab at the click point
 * projected through MyCamera with depth -1, and destroys the clone one second later.
 */
using UnityEngine;

public class CameraEffect : UIBase {

	public Camera MyCamera;
    public GameObject particle_tuch;
	
	// Use this for initialization
	protected override void Awake () {
        base.Awake();
	}

    protected override void FixedUpdate()
    {
		if ( Input.GetMouseButtonDown(0) )
		{
			SpawnTuch();
		}
    }

	public void SpawnTuch()
	{
		if ( particle_tuch != null )
		{
			Vector3 mp = Input.mousePosition;
			mp.z = -1;
			Vector3 tuchPos = MyCamera.ScreenToWorldPoint( mp );
			
			GameObject ob = Instantiate(particle_tuch, (Vector3)tuchPos, new Quaternion()) as GameObject;
			Destroy(ob, 1.0f);
		}
	}
}
