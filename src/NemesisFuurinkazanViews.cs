/*
 * Holds three view components. A letter sprite is picked by a clamped index, and a volcano sprite
 * swaps between its normal and erupting names. A looping four-frame clash shows two characters.
 * The letter and volcano each expose a RenderQueue that pins their panel to a fixed starting
 * queue, plus an alpha pass-through. MuscleStrongImpactEffect advances its frame from Update on a
 * timer that shortens every frame down to minSpeed. SetChrStatus loads both characters' atlases
 * and relative scales.
 */
using UnityEngine;
using System.Collections.Generic;

public class FuurinkazanLetter : MonoBehaviour
{
	[SerializeField] protected UIPanel BasePanel;
	[SerializeField] protected UISprite LetterSprite;
	[SerializeField] protected string LetterNameFormat = "Text{0:D2}";
	[SerializeField] protected int MinIndex = 1;
	[SerializeField] protected int MaxIndex = 4;
	
	public int RenderQueue 
	{
		get => BasePanel.startingRenderQueue;  
		// The panel is switched to StartAt mode first, so it uses the starting queue written next.
		// The getter returns startingRenderQueue whatever the mode.
		set {
			BasePanel.renderQueue = UIPanel.RenderQueue.StartAt;
			BasePanel.startingRenderQueue = value; 
		}
	}
	
	public float alpha
	{
		get => LetterSprite.alpha;
		set => LetterSprite.alpha = value;
	}
	
	public void SetLetter(int letterIndex)
	{
		// Out-of-range indices are clamped rather than rejected. With the defaults 1 and 4,
		// SetLetter(7) gives "Text04" and SetLetter(0) gives "Text01".
		letterIndex = Mathf.Clamp(letterIndex, MinIndex, MaxIndex);
		LetterSprite.spriteName = string.Format(LetterNameFormat, letterIndex);
	}
}


public class FuurinkazanVolcano : MonoBehaviour
{
	[SerializeField] protected UIPanel BasePanel;
	[SerializeField] protected UISprite VolcanoSprite;
	[SerializeField] protected string NormalSpriteName = "mountain_1";
	[SerializeField] protected string ErruptionSpriteName = "mountain_2";
	
	public int RenderQueue 
	{
		get => BasePanel.startingRenderQueue;  
		set {
			BasePanel.renderQueue = UIPanel.RenderQueue.StartAt;
			BasePanel.startingRenderQueue = value; 
		}
	}
	public float Alpha
	{
		get => VolcanoSprite.alpha;
		set => VolcanoSprite.alpha = value;
	}
	
	public void SwapSprite(bool isErrupting)
	{
		VolcanoSprite.spriteName = isErrupting ? ErruptionSpriteName : NormalSpriteName;
	}
}


public class MuscleStrongImpactEffect : MonoBehaviour
{
	//first chr scale base
	[SerializeField] private GameObject chr1ScaleBase;

	//second chr scale base
	[SerializeField] private GameObject chr2ScaleBase;

	//spin
	[SerializeField] private UISprite spinSprite;

	//first chr head
	[SerializeField] private UISprite chr1HeadSprite;

	//first chr body
	[SerializeField] private UISprite chr1BodySprite;

	//first chr attack
	[SerializeField] private UISprite chr1AttackSprite;

	//second chr head
	[SerializeField] private UISprite chr2HeadSprite;

	//second chr body
	[SerializeField] private UISprite chr2BodySprite;
	
	//second chr attack
	[SerializeField] private UISprite chr2AttackSprite;

	private List<UISprite> _spriteList;
	/// <summary>
	/// Built on first access from the six character sprites. spinSprite is left out, so HideAll
	/// never hides the spin.
	/// </summary>
	private List<UISprite> spriteList => _spriteList ?? (_spriteList = new List<UISprite>
	{
		chr1HeadSprite, chr1BodySprite, chr1AttackSprite,
		chr2HeadSprite, chr2BodySprite, chr2AttackSprite
	});
	
	/// <summary>
	/// Seconds per frame. Update lowers it by speedDecrease per second and clamps it to [minSpeed,
	/// 1]. With the defaults 0.1, 0.1 and 0.03, it reaches the 0.03 floor after 0.7 seconds.
	/// </summary>
	[SerializeField] public float speed = 0.1f;
	
	[SerializeField] public float speedDecrease = 0.1f;
	
	[SerializeField] public float minSpeed = 0.03f;

	private void Update()
	{
		deltaTime += Time.deltaTime;
		// deltaTime is reset to zero rather than reduced by speed, so any time past the threshold
		// is dropped. count runs 1, 2, 3, 0, so the first frame shown is 1.
		if (deltaTime >= speed) {
			deltaTime = 0;
			count++;
			if (count >= 4) {
				count = 0;
			}
			
			SetFrame(count);
		}

		speed = Mathf.Clamp(speed - speedDecrease * Time.deltaTime, minSpeed, 1);
	}

	private int count;
	
	private float deltaTime;

	public void SetChrStatus(ChrStatus myStatus, ChrStatus enStatus)
	{
		// Scales are normalised to the larger character. The root gets mul / myStatus.chrScale and
		// each base gets its own scale / mul. So chr1 ends at 1 overall and chr2 at enStatus /
		// myStatus: for example, 1 and 2 give mul 2, root 2, and bases 0.5 and 1.
		var mul = Mathf.Max(myStatus.chrScale, enStatus.chrScale);
		transform.localScale = Vector3.one * (mul / myStatus.chrScale);
		chr1ScaleBase.transform.localScale = Vector3.one * (myStatus.chrScale / mul);
		
		// Every sprite takes its atlas from that status's chrBall.headSprite; only spriteName
		// selects the part.
		chr1HeadSprite.atlas = myStatus.chrBall.headSprite.atlas;
		chr1HeadSprite.spriteName = "stay_head";
		
		chr1BodySprite.atlas = myStatus.chrBall.headSprite.atlas;
		chr1BodySprite.spriteName = "attack_head";
		
		chr1AttackSprite.atlas = myStatus.chrBall.headSprite.atlas;
		chr1AttackSprite.spriteName = "attack_head";
		
		chr2ScaleBase.transform.localScale = Vector3.one * (enStatus.chrScale / mul);
		
		chr2HeadSprite.atlas = enStatus.chrBall.headSprite.atlas;
		chr2HeadSprite.spriteName = "stay_head";
		
		chr2BodySprite.atlas = enStatus.chrBall.headSprite.atlas;
		chr2BodySprite.spriteName = "stay_body";
		
		chr2AttackSprite.atlas = enStatus.chrBall.headSprite.atlas;
		chr2AttackSprite.spriteName = "damage_head";
	}

	private void HideAll()
	{
		spriteList.ForEach(aSprite =>
		{
			aSprite.gameObject.SetActive(false);
			aSprite.gameObject.transform.Identify();
		});
	}
	
	private void SetFrame(int frame)
	{
		// Each frame starts with all six sprites hidden, so a branch lists only the sprites it
		// shows. Depths 102 to 104 order them back to front.
		HideAll();
		
		// Frames 0 to 3 give "spin_000" to "spin_003".
		spinSprite.spriteName = "spin_00" + frame;
		
		if (frame == 0) {
			//chr2 damage
			chr1BodySprite.gameObject.SetActive(true);
			chr1BodySprite.depth = 102;
			chr2AttackSprite.gameObject.SetActive(true);
			chr2AttackSprite.depth = 103;
			chr2AttackSprite.gameObject.transform.localScale = Vector3.one * 1.05f;
			chr1HeadSprite.gameObject.SetActive(true);
			chr1HeadSprite.depth = 104;
		}
		else if (frame == 1) {
			//chr1 attack
			chr2BodySprite.gameObject.SetActive(true);
			chr2BodySprite.depth = 102;
			chr2HeadSprite.gameObject.SetActive(true);
			chr2HeadSprite.depth = 103;
			chr1AttackSprite.gameObject.SetActive(true);
			chr1AttackSprite.depth = 104;
			chr1AttackSprite.gameObject.transform.localPosition = Vector3.up * 12;
			chr1AttackSprite.gameObject.transform.localScale = Vector3.one * 1.1f;
		}
		else if (frame == 2) {
			//both body and head slightly down
			
			chr2BodySprite.gameObject.SetActive(true);
			chr2BodySprite.gameObject.transform.localPosition = Vector3.up * 6;
			chr2BodySprite.depth = 102;
			
			chr1AttackSprite.gameObject.SetActive(true);
			chr1AttackSprite.gameObject.transform.localPosition = Vector3.up * 6;
			chr1AttackSprite.gameObject.transform.localScale = Vector3.one * 1.05f;
			chr1AttackSprite.depth = 103;
			
			chr2HeadSprite.gameObject.SetActive(true);
			chr2HeadSprite.gameObject.transform.localPosition = Vector3.up * 6;
			chr2HeadSprite.depth = 104;
		}
		else if (frame == 3) {
			//both body and head slightly up
			
			chr1BodySprite.gameObject.SetActive(true);
			chr1BodySprite.gameObject.transform.localPosition = Vector3.up * 2;
			chr1BodySprite.depth = 102;
			
			chr1HeadSprite.gameObject.SetActive(true);
			chr1HeadSprite.gameObject.transform.localPosition = Vector3.up * 2;
			chr1HeadSprite.depth = 103;

			chr2AttackSprite.gameObject.SetActive(true);
			chr2AttackSprite.depth = 104;
			chr2AttackSprite.gameObject.transform.localPosition = Vector3.up * 10;
			chr2AttackSprite.gameObject.transform.localScale = Vector3.one * 1.1f;
			// Played on every pass through frame 3, so the sound repeats faster as speed shrinks.
			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_122, 1f);
		}
	}
}
