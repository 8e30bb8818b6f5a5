/*
 * Applies ChangeShader to a character's head and body sprites by initializing the two shader
 * changers with the same dictionary name and the value 2.
 */
using UnityEngine;

public class ShineImageChara : MonoBehaviour
{
	[SerializeField]
	private Shader     ChangeShader;
	[SerializeField]
	private   UISpriteChangeShader headChanger;
	[SerializeField]
	private   UISpriteChangeShader bodyChanger;

	public void ChrImageSet(ChrBall _chrball, string _DictName)
	{
		headChanger.Init(_chrball.headSprite, ChangeShader, _DictName, 2);
		bodyChanger.Init(_chrball.bodySprite, ChangeShader, _DictName, 2);
	}

}
