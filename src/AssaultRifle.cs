/*
 * Shows a rifle's bullet and back-fire effects: Awake hides both and stops the fire sprite
 * animation, and later calls show the bullet or show the fire and restart its animation.
 */
using UnityEngine;
	
public class AssaultRifle : MonoBehaviour 
{
	[SerializeField]
	private				GameObject		Bullet;
	[SerializeField]
	private				GameObject		Fire;
	[SerializeField]
	private				UISpriteAnimation	FireAnimation;
	
	void Awake()
	{
		this.Initialize();
	}
	
	/*
	 * Reset&Init
	 */	
	private void Initialize()
	{
		this.Bullet.SetActive( false );
		
		this.Fire.SetActive( false );
		
		// Animation reset
		this.FireAnimation.enabled = false;
		this.FireAnimation.Reset();
	}
		
	/*
	 * 弾アニメーション開始
	 */		
	public void SetBulletAnime()
	{
		this.Bullet.SetActive( true );
	}
	
	/*
	 * 背中から撃つAnimation
	 */
	public void SetFireAnime()
	{
		this.Fire.SetActive( true );
		
		// Animation Start
		this.FireAnimation.enabled = true;
		// Reset after enabling rewinds the sprite animation, so each call plays it again from its
		// first frame.
		this.FireAnimation.Reset();
	}
}
