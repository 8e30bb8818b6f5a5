/*
 * Plays a four-frame sprite animation on a character sprite, forward for Up and reversed for Down,
 * and ignores new requests while one is still running.
 */
using UnityEngine;
using System.Collections;

public class MuscleEvolutionMantaroEffect : MonoBehaviour {
	[SerializeField] private UISprite  CharaSprite;
	public enum GuardAnime {
		Up,
		Down
	}
	private bool CharaAnimeF=false;
	public bool IsCharaAnime {
		get{
			return CharaAnimeF;
		}
	}
	private GuardAnime AnimeMode;
	public void PlayFaceGuardAnime(GuardAnime _anime){
		if(!CharaAnimeF){
			CharaAnimeF=true;
			AnimeMode=_anime;
			StartCoroutine(PlayFaceGuardAnime());
		}
	}
	private IEnumerator PlayFaceGuardAnime(){
		int i=0;
		while(i<4){
			// Up gives frames 1, 2, 3, 4 and Down gives 4, 3, 2, 1; D3 pads the number, for
			// example "Mantaro_001".
			int count = AnimeMode==GuardAnime.Up ? i+1 : 4-i;
			CharaSprite.spriteName = "Mantaro_"+string.Format("{0:D3}",count);
			yield return new WaitForSeconds(0.03f);
			i++;
		}
		// Cleared only after the fourth frame's wait, which is what lets the next
		// PlayFaceGuardAnime call start a new animation.
		CharaAnimeF=false;
	}
}
