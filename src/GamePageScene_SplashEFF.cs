/*
 * Animates one title splash by cycling its sprite through every atlas sprite at 0.03-second steps,
 * then destroys the object.
 */
using UnityEngine;
using System.Collections;

public class GamePageScene_SplashEFF : MonoBehaviour
{
	UISprite sprite;
	
	void Awake()
	{
		sprite = GetComponent<UISprite>();
	}
	
	public void Init()
	{
		StartCoroutine(CO_Animation());
	}
	
	IEnumerator CO_Animation()
	{
		foreach(var s in sprite.atlas.spriteList)
		{
			sprite.spriteName = s.name;
			yield return new WaitForSeconds(0.03f);
		}
		
		Destroy(gameObject);
	}
}
