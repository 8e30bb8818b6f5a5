/*
 * Base for combo effects that switch their visuals by character, with one abstract setter per
 * character.
 */
using UnityEngine;
using Holoville.HOTween;


public abstract class ComboScrewDriverEffect : MonoBehaviour {
	public abstract void SetBelmondo( ChrStatus myStatus );
	public abstract void SetScrewDriver( ChrStatus myStatus );
	public abstract void SetWarsMan( ChrStatus myStatus );
}
