/*
 * Lets callers resize the sword effect by setting baseObject's local scale directly.
 */
using UnityEngine;

public class NinjaSwordEffect : MonoBehaviour 
{
	//--------- private
	[SerializeField]
	private				GameObject		baseObject;
	
	
//--------- public	
	public void SetScale( Vector3 scale )
	{
		this.baseObject.transform.localScale = scale;
	}
}
