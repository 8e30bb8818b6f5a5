/*
 * Shows at most one fire effect from FireEffectList, chosen by level. All effects are hidden on
 * Awake and on reset.
 */
using UnityEngine;
using UnityEngine.UI;

public class DamageAttackUpEffect : MonoBehaviour
{
	[SerializeField]
	private GameObject[] FireEffectList;
	
	void Awake(){
		
		InitFireEffect();
	}

	void Start ()
	{
		
	}
	
	//--------------------------external method-------------------------------//
	private void InitFireEffect(){
		foreach (GameObject obj in FireEffectList){
			obj.SetActive(false);
		}
	}
	/// <summary>
	/// The level is 1-based, so level 2 activates index 1. Level 0, or a level above the list
	/// length, leaves every effect hidden.
	/// </summary>
	public void SetFireEffect(int _level){

		
		int i = 0;
		foreach (GameObject obj in FireEffectList){
			
			if (i == _level - 1){
				obj.SetActive(true);
			}
			else{
				if (obj.activeSelf) obj.SetActive(false);
			}
			i++;
		}
	}
	
	public void ResetFireEffect(){
		InitFireEffect();
	}
	
}
