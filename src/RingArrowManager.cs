/*
 * Singleton component that exposes inspector-assigned arrow, area-arrow and link-line references
 * to other code. Awake registers the instance and clears the ready flag. FixedUpdate then calls
 * Initialize until it reports success, and since Initialize returns true at once, ArrowInitialize
 * becomes true after the first fixed step.
 */
using UnityEngine;
using Niku;

public class RingArrowManager : MonoBehaviour
{
	//--------------------------------------------------------------------------------------
	private static RingArrowManager _instance = null;	//シングルトン用
	/// <summary>
	/// Null until Awake runs; a later Awake on another instance replaces it.
	/// </summary>
	public static RingArrowManager Instance { get { return _instance; } }
	public bool ArrowInitialize { get { return G_Initialized; } }
	private bool	G_Initialized;
	
	
	[SerializeField] public BattleArrow		G_ArrowReflec1;
	[SerializeField] public BattleArrow 	G_ArrowReflec2;
	[SerializeField] public BattleArrow		G_ArrowPierce1;
	[SerializeField] public BattleArrow		G_ArrowPierce2;
	[SerializeField] public GameObject 		G_EneArrowReflec1;
	[SerializeField] public GameObject 		G_EneArrowReflec2;
	[SerializeField] public GameObject 		G_EneArrowPierce1;
	[SerializeField] public GameObject 		G_EneArrowPierce2;
	[SerializeField] public SkillAreaArrow	G_ArrowArea;
	[SerializeField] public Transform[] 	G_TrnLinkLine;
	[SerializeField] public UISprite[] 		G_SprLinkLineBase;
	[SerializeField] public UISprite[] 		G_SprLinkLineCore;
	[SerializeField] public AnimatedColor[] G_AnimeColorLinkLineBase;
	[SerializeField] public AnimatedColor[] G_AnimeColorLinkLineCore;
	
	
	
	private bool Initialize()
	{
		return true;
	}
	private void Awake()
	{
		_instance = this;
		G_Initialized = false;
	}
	
	
	private void Start()
	{
	}
	
	private void FixedUpdate()
	{
		if (! G_Initialized) {
			// The assignment stores Initialize's result in the flag before comparing it, so a
			// false result leaves the flag false for the next step.
			if( (G_Initialized = Initialize()) == false)	return;		// Initializeが終わってなければリターン
		}
	}
}
