/*
 * Plays hand appear and hide clips, and a two-hand beam, through Unity Animation components. Init
 * must run first, because it caches the Animation that ShowHand and HideHand play. StartBeam turns
 * on both particle objects and plays the launch clip on both beams, then switches to a looping
 * clip through LoopBeam. StopBeam turns the particles off and plays the end clip. Each coroutine
 * waits 1.5 times its clip's length, so a 2-second clip holds the caller for 3 seconds.
 */
using UnityEngine;
using System.Collections;

public class BoilingShotSpinHand : MonoBehaviour
{
	[SerializeField]
	Animation LHandBeam;
	[SerializeField]
	Animation RHandBeam;
	[SerializeField]
	GameObject LHandParticle;
	[SerializeField]
	GameObject RHandParticle;

	Animation anim;

	public void Init(){
		anim = GetComponent<Animation>();
	}

	public IEnumerator ShowHand(){
		string clipName = "386_HandAppear";
		anim.clip = anim[clipName].clip;
		anim.Play();
		yield return new WaitForSeconds(anim[clipName].clip.length * 1.5f);
	}
	public IEnumerator HideHand(){
		string clipName = "386_HandHide";
		anim.clip = anim[clipName].clip;
		anim.Play();
		yield return new WaitForSeconds(anim[clipName].clip.length * 1.5f);
	}
	//ビーム発射
	public IEnumerator StartBeam(){
		string clipName = "386_Beam_Launch";
		LHandParticle.SetActive(true);
		RHandParticle.SetActive(true);
		LHandBeam.clip = LHandBeam[clipName].clip;;
		LHandBeam.Play();
		RHandBeam.clip = RHandBeam[clipName].clip;
		RHandBeam.Play();
		// Only the right beam's clip length sets the wait, so both beams are treated as having the
		// same launch timing.
		yield return new WaitForSeconds(RHandBeam[clipName].clip.length * 1.5f);
		LoopBeam();
	}
	//ビーム状態止める
	public void LoopBeam(){
		string clipName = "386_Beam_Loop";
		// The wrap mode is set before Play, so the beam keeps repeating until StopBeam plays
		// another clip.
		LHandBeam[clipName].wrapMode = WrapMode.Loop;
		RHandBeam[clipName].wrapMode = WrapMode.Loop;
		LHandBeam.clip = LHandBeam[clipName].clip;;
		LHandBeam.Play();
		RHandBeam.clip = RHandBeam[clipName].clip;
		RHandBeam.Play();
	}


	//ビーム終了
	public IEnumerator StopBeam(){
		LHandParticle.SetActive(false);
		RHandParticle.SetActive(false);
		string clipName = "386_Beam_End";
		LHandBeam.clip = LHandBeam[clipName].clip;;
		LHandBeam.Play();
		RHandBeam.clip = RHandBeam[clipName].clip;
		RHandBeam.Play();
		yield return new WaitForSeconds(RHandBeam[clipName].clip.length * 1.5f);
	}





}
