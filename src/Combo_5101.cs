/*
 * Shows one of three character-specific visuals for a combo: each setter hides all three objects
 * and then enables its own, so after any setter only that one of the three is active. The Belmondo
 * setter also starts an animation that slides the crow sprite home and then hides it.
 */
using UnityEngine;
using Holoville.HOTween;

public class Combo_5101 : ComboScrewDriverEffect {

	[SerializeField]
	private GameObject BaseObj;

	[SerializeField]
	private GameObject belmondoObj;

	[SerializeField]
	private UISprite crowSprite;

	[SerializeField]
	private GameObject screwDriverObj;

	[SerializeField]
	private GameObject warsManObj;


	public override void SetBelmondo( ChrStatus myStatus )
	{
		InActiveAllObj();
		belmondoObj.SetActive( true );
		StartBelmondoAnimation();

	}

	public override void SetScrewDriver( ChrStatus myStatus )
	{
		InActiveAllObj();
		screwDriverObj.SetActive( true );
	}

	public override void SetWarsMan( ChrStatus myStatus )
	{
		InActiveAllObj();
		warsManObj.SetActive( true );
	}

	private void InActiveAllObj()
	{
		belmondoObj.SetActive( false );
		screwDriverObj.SetActive( false );
		warsManObj.SetActive( false );
	}

	// belmondo

	public void StartBelmondoAnimation()
	{
		// Runs on FixedUpdate: the crow moves to its local origin in 0.2 s, holds 0.3 s, then
		// drops to alpha 0 in 0.01 s.
		Sequence seq = new Sequence(new SequenceParms().UpdateType(UpdateType.FixedUpdate));

		seq.Append( HOTween.To( crowSprite.transform , 0.2f , new TweenParms().Prop( "localPosition" , Vector3.zero).Ease( EaseType.EaseOutExpo ) ) );
		seq.AppendInterval ( 0.3f );
		seq.Append( HOTween.To( crowSprite , 0.01f , new TweenParms().Prop( "alpha" , 0.0f ) ) );

		seq.Play();
	}
	public void OnEnable()
	{

	}
	void Awake()
	{

	}

	void Start()
	{

		
	}


}
