/// <summary>
/// Applies one render queue value to materials. ChangeRenderQueue covers each child and grandchild
/// of this object, but not deeper levels or the object itself. ChangeTrailRenderQueue covers only
/// this object's renderer. Every visited object needs a Renderer, and material gives each one its
/// own material instance.
/// </summary>
public class ParticleRenderQueueController : UnityEngine.MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void ChangeRenderQueue(int _renderQueue)
	{
		for(int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).GetComponent<UnityEngine.Renderer>().material.renderQueue = _renderQueue;
			for(int j = 0; j < transform.GetChild(i).childCount; j++)
			{
				transform.GetChild(i).GetChild(j).gameObject.GetComponent<UnityEngine.Renderer>().material.renderQueue = _renderQueue;
			}
		}
	}

	public void ChangeTrailRenderQueue(int _renderQueue)
	{
        transform.GetComponent<UnityEngine.Renderer>().material.renderQueue = _renderQueue;
	}

}
