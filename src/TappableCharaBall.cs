/*
 * Makes a character ball clickable: Awake looks up the ball's status and adds a 100 by 100 box
 * collider if none exists, and a click passes that status to OnTapped.
 */
using UnityEngine;

[RequireComponent(typeof(ChrBall))]
public class TappableCharaBall : MonoBehaviour
{
	private ChrStatus chrStatus;
	private ChrBall chrBall;
	private BoxCollider boxCollider;

	public System.Action<ChrStatus> OnTapped;

	void Awake()
	{
		chrBall = GetComponent<ChrBall>();
		chrStatus = SeqBattle.GetChrStatus(chrBall.G_ObjIndex);

		boxCollider = GetComponent<BoxCollider>();
		if (boxCollider == null)
		{
			boxCollider = gameObject.AddComponent<BoxCollider>();
			boxCollider.size = new Vector3(100, 100, 1);
		}
	}

	void OnClick()
	{
		OnTapped.Call(chrStatus);
	}
}
