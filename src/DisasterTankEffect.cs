using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plays the tank's leg poses from a fixed table. Each leg group holds exactly two transforms,
/// index 0 and 1, and any other length cancels the whole animation.
/// </summary>
public class DisasterTankEffect : MonoBehaviour
{
	#region セットアップ用値
	/// <summary>
	/// Root of the character. SetDispDir mirrors it with a 180-degree Y rotation instead of a
	/// negative scale.
	/// </summary>
	[SerializeField]
	private Transform	G_ChrBase;

	[SerializeField]
	private Transform[]	G_Leg3;				// サブウェポン脚

	[SerializeField]
	private Transform[]	G_Leg2;				// キャノン脚

	[SerializeField]
	private Transform[]	G_Leg1;				// メイン脚

	/// <summary>アニメ情報</summary>
	private static readonly Dictionary<LegAnime,LegAnimation> G_LegAnimationList = new Dictionary<LegAnime, LegAnimation>()
	{
		{
			LegAnime.Neutral,
			new LegAnimation(	0.0f,							/* 時間					*/
								LegSelect.Both,					/* どの足									*/
								NikuEase.EASING.Linear,			/* イージング							*/
								SeId.None,						/* 効果音								*/
								Vector3.zero,Vector3.zero,		/* サブウェポン脚 Tr 始終値				*/
								Vector3.zero,Vector3.zero,		/* キャノン脚 Tr 始終値					*/
								new Vector3(-95.0f,4.0f,0.0f),new Vector3(-95.0f,4.0f,0.0f),	/* メイン脚 Tr 始終値					*/
								Vector3.zero,Vector3.zero,		/* サブウェポン脚 Angle 始終値			*/
								Vector3.zero,Vector3.zero,		/* キャノン脚 Angle 始終値				*/
								new Vector3(0.0f,0.0f,-90.0f),new Vector3(0.0f,0.0f,-90.0f) 	/* メイン脚 TAngle 始終値				*/
							)
		},
		{
			LegAnime.TurnTopBack,
			new LegAnimation(	0.1f,							/* 時間					*/
								LegSelect.Back,					/* どの足									*/
								NikuEase.EASING.Linear,			/* イージング							*/
								SeId.None,						/* 効果音								*/
								Vector3.zero,Vector3.zero,		/* サブウェポン脚 Tr 始終値				*/
								Vector3.zero,Vector3.zero,		/* キャノン脚 Tr 始終値					*/
								new Vector3(-95.0f,4.0f,0.0f),new Vector3(-95.0f,4.0f,0.0f),	/* メイン脚 Tr 始終値					*/
								Vector3.zero,Vector3.zero,		/* サブウェポン脚 Angle 始終値			*/
								Vector3.zero,Vector3.zero,		/* キャノン脚 Angle 始終値				*/
								new Vector3(0.0f,0.0f,-90.0f),Vector3.zero 	/* メイン脚 TAngle 始終値				*/
							)
		},
		{
			LegAnime.TurnTopFront,
			new LegAnimation(	0.1f,							/* 時間					*/
								LegSelect.Front,				/* どの足									*/
								NikuEase.EASING.Linear,			/* イージング							*/
								SeId.None,						/* 効果音								*/
								Vector3.zero,Vector3.zero,		/* サブウェポン脚 Tr 始終値				*/
								Vector3.zero,Vector3.zero,		/* キャノン脚 Tr 始終値					*/
								new Vector3(-95.0f,4.0f,0.0f),new Vector3(-95.0f,4.0f,0.0f),	/* メイン脚 Tr 始終値					*/
								Vector3.zero,Vector3.zero,		/* サブウェポン脚 Angle 始終値			*/
								Vector3.zero,Vector3.zero,		/* キャノン脚 Angle 始終値				*/
								new Vector3(0.0f,0.0f,-90.0f),new Vector3(0.0f,0.0f,0.0f) 	/* メイン脚 TAngle 始終値				*/
							)
		},
		{
			LegAnime.PullMed,
			new LegAnimation(	0.1f,							/* 時間					*/
								LegSelect.Both,					/* どの足									*/
								NikuEase.EASING.Linear,			/* イージング							*/
								SeId.None,						/* 効果音								*/
								Vector3.zero,Vector3.zero,		/* サブウェポン脚 Tr 始終値				*/
								Vector3.zero,new Vector3(-95.0f,0.0f,0.0f),		/* キャノン脚 Tr 始終値					*/
								new Vector3(-95.0f,4.0f,0.0f),new Vector3(-95.0f,4.0f,0.0f),	/* メイン脚 Tr 始終値					*/
								Vector3.zero,Vector3.zero,		/* サブウェポン脚 Angle 始終値			*/
								Vector3.zero,Vector3.zero,		/* キャノン脚 Angle 始終値				*/
								Vector3.zero,Vector3.zero 	/* メイン脚 TAngle 始終値				*/
							)
		},
		{
			LegAnime.PullBottom,
			new LegAnimation(	0.1f,							/* 時間					*/
								LegSelect.Both,					/* どの足									*/
								NikuEase.EASING.Linear,			/* イージング							*/
								SeId.SE_130,					/* 効果音								*/
								Vector3.zero,new Vector3(-85.0f,0.0f,0.0f),		/* サブウェポン脚 Tr 始終値				*/
								new Vector3(-95.0f,0.0f,0.0f),new Vector3(-95.0f,0.0f,0.0f),		/* キャノン脚 Tr 始終値					*/
								new Vector3(-95.0f,4.0f,0.0f),new Vector3(-95.0f,4.0f,0.0f),	/* メイン脚 Tr 始終値					*/
								Vector3.zero,Vector3.zero,		/* サブウェポン脚 Angle 始終値			*/
								Vector3.zero,Vector3.zero,		/* キャノン脚 Angle 始終値				*/
								Vector3.zero,Vector3.zero 	/* メイン脚 TAngle 始終値				*/
							)
		},
		{
			LegAnime.TurnMedBack,
			new LegAnimation(	0.08f,							/* 時間					*/
								LegSelect.Back,					/* どの足									*/
								NikuEase.EASING.Linear,			/* イージング							*/
								SeId.SE_130,					/* 効果音								*/
								new Vector3(-85.0f,0.0f,0.0f),new Vector3(-85.0f,0.0f,0.0f),		/* サブウェポン脚 Tr 始終値				*/
								new Vector3(-95.0f,0.0f,0.0f),new Vector3(-95.0f,0.0f,0.0f),		/* キャノン脚 Tr 始終値					*/
								new Vector3(-95.0f,4.0f,0.0f),new Vector3(-95.0f,4.0f,0.0f),	/* メイン脚 Tr 始終値					*/
								Vector3.zero,Vector3.zero,		/* サブウェポン脚 Angle 始終値			*/
								Vector3.zero,new Vector3(0.0f,0.0f,-100.0f),		/* キャノン脚 Angle 始終値				*/
								Vector3.zero,Vector3.zero 	/* メイン脚 TAngle 始終値				*/
							)
		},
		{
			LegAnime.TurnMedBackBound,
			new LegAnimation(	0.02f,							/* 時間					*/
								LegSelect.Back,					/* どの足									*/
								NikuEase.EASING.Linear,			/* イージング							*/
								SeId.None,						/* 効果音								*/
								new Vector3(-85.0f,0.0f,0.0f),new Vector3(-85.0f,0.0f,0.0f),		/* サブウェポン脚 Tr 始終値				*/
								new Vector3(-95.0f,0.0f,0.0f),new Vector3(-95.0f,0.0f,0.0f),		/* キャノン脚 Tr 始終値					*/
								new Vector3(-95.0f,4.0f,0.0f),new Vector3(-95.0f,4.0f,0.0f),	/* メイン脚 Tr 始終値					*/
								Vector3.zero,Vector3.zero,		/* サブウェポン脚 Angle 始終値			*/
								new Vector3(0.0f,0.0f,-100.0f),new Vector3(0.0f,0.0f,-90.0f),		/* キャノン脚 Angle 始終値				*/
								Vector3.zero,Vector3.zero 	/* メイン脚 TAngle 始終値				*/
							)
		},
		{
			LegAnime.TurnMedFront,
			new LegAnimation(	0.08f,							/* 時間					*/
								LegSelect.Front,				/* どの足									*/
								NikuEase.EASING.Linear,			/* イージング							*/
								SeId.SE_130,					/* 効果音								*/
								new Vector3(-85.0f,0.0f,0.0f),new Vector3(-85.0f,0.0f,0.0f),		/* サブウェポン脚 Tr 始終値				*/
								new Vector3(-95.0f,0.0f,0.0f),new Vector3(-95.0f,0.0f,0.0f),		/* キャノン脚 Tr 始終値					*/
								new Vector3(-95.0f,4.0f,0.0f),new Vector3(-95.0f,4.0f,0.0f),	/* メイン脚 Tr 始終値					*/
								Vector3.zero,Vector3.zero,		/* サブウェポン脚 Angle 始終値			*/
								Vector3.zero,new Vector3(0.0f,0.0f,-100.0f),		/* キャノン脚 Angle 始終値				*/
								Vector3.zero,Vector3.zero 	/* メイン脚 TAngle 始終値				*/
							)
		},
		{
			LegAnime.TurnMedFrontBound,
			new LegAnimation(	0.02f,							/* 時間					*/
								LegSelect.Front,				/* どの足									*/
								NikuEase.EASING.Linear,			/* イージング							*/
								SeId.None,						/* 効果音								*/
								new Vector3(-85.0f,0.0f,0.0f),new Vector3(-85.0f,0.0f,0.0f),		/* サブウェポン脚 Tr 始終値				*/
								new Vector3(-95.0f,0.0f,0.0f),new Vector3(-95.0f,0.0f,0.0f),		/* キャノン脚 Tr 始終値					*/
								new Vector3(-95.0f,4.0f,0.0f),new Vector3(-95.0f,4.0f,0.0f),	/* メイン脚 Tr 始終値					*/
								Vector3.zero,Vector3.zero,		/* サブウェポン脚 Angle 始終値			*/
								new Vector3(0.0f,0.0f,-100.0f),new Vector3(0.0f,0.0f,-90.0f),		/* キャノン脚 Angle 始終値				*/
								Vector3.zero,Vector3.zero 	/* メイン脚 TAngle 始終値				*/
							)
		},
		{
			LegAnime.TurnAllBack,
			new LegAnimation(	0.08f,							/* 時間					*/
								LegSelect.Back,					/* どの足									*/
								NikuEase.EASING.Linear,			/* イージング							*/
								SeId.SE_130,					/* 効果音								*/
								new Vector3(-85.0f,0.0f,0.0f),	new Vector3(-85.0f,0.0f,0.0f),		/* サブウェポン脚 Tr 始終値				*/
								new Vector3(-95.0f,0.0f,0.0f),	new Vector3(-95.0f,0.0f,0.0f),		/* キャノン脚 Tr 始終値					*/
								new Vector3(-95.0f,4.0f,0.0f),	new Vector3(-95.0f,4.0f,0.0f),	/* メイン脚 Tr 始終値					*/
								Vector3.zero,				new Vector3(0.0f,0.0f,-100.0f),		/* サブウェポン脚 Angle 始終値			*/
								new Vector3(0.0f,0.0f,-90.0f),	Vector3.zero,	/* キャノン脚 Angle 始終値				*/
								Vector3.zero,Vector3.zero 	/* メイン脚 TAngle 始終値				*/
							)
		},
		{
			LegAnime.TurnAllBackBound,
			new LegAnimation(	0.02f,							/* 時間					*/
								LegSelect.Back,					/* どの足									*/
								NikuEase.EASING.Linear,			/* イージング							*/
								SeId.None,						/* 効果音								*/
								new Vector3(-85.0f,0.0f,0.0f),	new Vector3(-85.0f,0.0f,0.0f),		/* サブウェポン脚 Tr 始終値				*/
								new Vector3(-95.0f,0.0f,0.0f),	new Vector3(-95.0f,0.0f,0.0f),		/* キャノン脚 Tr 始終値					*/
								new Vector3(-95.0f,4.0f,0.0f),	new Vector3(-95.0f,4.0f,0.0f),	/* メイン脚 Tr 始終値					*/
								new Vector3(0.0f,0.0f,-100.0f),	new Vector3(0.0f,0.0f,-90.0f),		/* サブウェポン脚 Angle 始終値			*/
								Vector3.zero,Vector3.zero,	/* キャノン脚 Angle 始終値				*/
								Vector3.zero,Vector3.zero 	/* メイン脚 TAngle 始終値				*/
							)
		},
		{
			LegAnime.TurnAllFront,
			new LegAnimation(	0.08f,							/* 時間					*/
								LegSelect.Front,				/* どの足									*/
								NikuEase.EASING.Linear,			/* イージング							*/
								SeId.SE_130,					/* 効果音								*/
								new Vector3(-85.0f,0.0f,0.0f),	new Vector3(-85.0f,0.0f,0.0f),		/* サブウェポン脚 Tr 始終値				*/
								new Vector3(-95.0f,0.0f,0.0f),	new Vector3(-95.0f,0.0f,0.0f),		/* キャノン脚 Tr 始終値					*/
								new Vector3(-95.0f,4.0f,0.0f),	new Vector3(-95.0f,4.0f,0.0f),	/* メイン脚 Tr 始終値					*/
								Vector3.zero,				new Vector3(0.0f,0.0f,-100.0f),		/* サブウェポン脚 Angle 始終値			*/
								new Vector3(0.0f,0.0f,-90.0f),	Vector3.zero,	/* キャノン脚 Angle 始終値				*/
								Vector3.zero,Vector3.zero 	/* メイン脚 TAngle 始終値				*/
							)
		},
		{
			LegAnime.TurnAllFrontBound,
			new LegAnimation(	0.02f,							/* 時間					*/
								LegSelect.Front,				/* どの足									*/
								NikuEase.EASING.Linear,			/* イージング							*/
								SeId.None,						/* 効果音								*/
								new Vector3(-85.0f,0.0f,0.0f),	new Vector3(-85.0f,0.0f,0.0f),		/* サブウェポン脚 Tr 始終値				*/
								new Vector3(-95.0f,0.0f,0.0f),	new Vector3(-95.0f,0.0f,0.0f),		/* キャノン脚 Tr 始終値					*/
								new Vector3(-95.0f,4.0f,0.0f),	new Vector3(-95.0f,4.0f,0.0f),	/* メイン脚 Tr 始終値					*/
								new Vector3(0.0f,0.0f,-100.0f),	new Vector3(0.0f,0.0f,-90.0f),		/* サブウェポン脚 Angle 始終値			*/
								Vector3.zero,Vector3.zero,	/* キャノン脚 Angle 始終値				*/
								Vector3.zero,Vector3.zero 	/* メイン脚 TAngle 始終値				*/
							)
		},
		{
			LegAnime.Attack,
			new LegAnimation(	0.0f,							/* 時間					*/
								LegSelect.Both,					/* どの足									*/
								NikuEase.EASING.Linear,			/* イージング							*/
								SeId.None,						/* 効果音								*/
								new Vector3(-85.0f,0.0f,0.0f),	new Vector3(-85.0f,0.0f,0.0f),		/* サブウェポン脚 Tr 始終値				*/
								new Vector3(-95.0f,0.0f,0.0f),	new Vector3(-95.0f,0.0f,0.0f),		/* キャノン脚 Tr 始終値					*/
								new Vector3(-95.0f,4.0f,0.0f),	new Vector3(-95.0f,4.0f,0.0f),	/* メイン脚 Tr 始終値					*/
								new Vector3(0.0f,0.0f,-90.0f),new Vector3(0.0f,0.0f,-90.0f),		/* サブウェポン脚 Angle 始終値			*/
								Vector3.zero,Vector3.zero,	/* キャノン脚 Angle 始終値				*/
								Vector3.zero,Vector3.zero 	/* メイン脚 TAngle 始終値				*/
							)
		},
	};
	#endregion

	/// <summary>
	/// Keys into G_LegAnimationList. Every value needs an entry there, or the dictionary lookup in
	/// SetAnimeCoroutine throws KeyNotFoundException.
	/// </summary>
	public enum LegAnime
	{
		/// <summary>
		/// Zero-duration pose with the main leg at -90 on Z. Listing it first in a command snaps
		/// the legs to a known start.
		/// </summary>
		Neutral = 0,
		/// <summary>
		/// The Bound entries run 0.02s after their 0.08s partner and carry no sound, so a turn plus
		/// its bound lasts 0.1s, the same as the Top turns.
		/// </summary>
		TurnTopBack,
		TurnTopFront,
		PullMed,
		PullBottom,
		TurnMedBack,
		TurnMedBackBound,
		TurnMedFront,
		TurnMedFrontBound,
		TurnAllBack,
		TurnAllBackBound,
		TurnAllFront,
		TurnAllFrontBound,

		/// <summary>
		/// Zero-duration pose, so it is applied in one step of FloatFade rather than tweened.
		/// </summary>
		Attack,
	}

	/// <summary>
	/// Set before the coroutine starts, so a caller polling isAnimation right after SetAnime
	/// already sees true.
	/// </summary>
	private bool _AnimeFlag;
	public bool isAnimation
	{
		get
		{
			return _AnimeFlag;
		}
	}

	private Transform ChrBase
	{
		get
		{
			return G_ChrBase;	
		}
	}

	/// <summary>
	/// Rotates 180 degrees on Y rather than mirroring the scale, so the leg poses' local values
	/// keep their sign in either facing.
	/// </summary>
	public void SetDispDir(bool _rightF)
	{
		G_ChrBase.localEulerAngles = new Vector3(0.0f,_rightF ? 0.0f : 180.0f,0.0f);
	}

	/// <summary>
	/// Fire-and-forget entry point. Callers that need to wait should yield on SetAnimeCoroutine
	/// instead.
	/// </summary>
	public void SetAnime(params LegAnime[] _cmdList)
	{
		_AnimeFlag = true;
		StartCoroutine(SetAnimeCoroutine(_cmdList));
	}

	/// <summary>
	/// Runs the commands in order, each one waiting for the previous to finish. With an empty list
	/// the flag simply ends false.
	/// </summary>
	public IEnumerator SetAnimeCoroutine(params LegAnime[] _cmdList)
	{
		_AnimeFlag = true;
		// The loop below indexes slots 0 and 1 directly, so every leg group must have exactly two
		// entries.
		if(G_Leg1.Length != 2 || G_Leg2.Length != 2 || G_Leg3.Length != 2)
		{
			_AnimeFlag = false;
			yield break;
		}
		
		foreach( LegAnime animeCmd in _cmdList )
		{
			// Reused from the shared static table. Animations are read-only, so one table serves
			// every instance.
			LegAnimation	animeData = G_LegAnimationList[animeCmd];
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
			{
				for(int l = 0;l < 2;l++)
				{
					// Slot 0 is skipped for Back and slot 1 for Front, so those poses move only
					// one side. Both moves both sides.
					if(l == 0 && animeData.AnmLeg == LegSelect.Back || l == 1 && animeData.AnmLeg == LegSelect.Front)
					{
						continue;
					}
					// Every part is written on every frame, even when its start and end match, so
					// a pose fully overwrites whatever the previous one left behind.
					G_Leg3[l].localPosition = NikuEase.Lerp(animeData.StTrnLeg3,animeData.EdTrnLeg3,_t,animeData.EasingType);
					G_Leg2[l].localPosition = NikuEase.Lerp(animeData.StTrnLeg2,animeData.EdTrnLeg2,_t,animeData.EasingType);
					G_Leg1[l].localPosition = NikuEase.Lerp(animeData.StTrnLeg1,animeData.EdTrnLeg1,_t,animeData.EasingType);

					G_Leg3[l].localEulerAngles = NikuEase.Lerp(animeData.StAngLeg3,animeData.EdAngLeg3,_t,animeData.EasingType);
					G_Leg2[l].localEulerAngles = NikuEase.Lerp(animeData.StAngLeg2,animeData.EdAngLeg2,_t,animeData.EasingType);
					G_Leg1[l].localEulerAngles = NikuEase.Lerp(animeData.StAngLeg1,animeData.EdAngLeg1,_t,animeData.EasingType);
				}
			},animeData.AnmTime));

			// The sound fires after the motion ends. For example, TurnMedBack plays SE_130 at
			// 0.08s, just before its bound begins.
			if(animeData.SeId != SeId.None)
			{
				Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(animeData.SeId);
			}
		}
		
		_AnimeFlag = false;
	}
	/// <summary>
	/// Front keeps slot 0 of each leg group animating and Back keeps slot 1.
	/// </summary>
	private enum LegSelect
	{
		Front = 0,
		Back,
		Both,
	}
	/// <summary>
	/// Start and end values for one pose step. Angles are euler values that are lerped
	/// component-wise, so going from -90 to 0 turns through the short way without wrapping.
	/// </summary>
	private struct LegAnimation
	{
		public float	AnmTime;						// アニメ時間
		public LegSelect AnmLeg;
		public NikuEase.EASING EasingType;				// イージングタイプ
		public SeId SeId;

		// サブウェポン脚
		public Vector3	StTrnLeg3;					// Trans Start
		public Vector3	EdTrnLeg3;					// Trans End

		// キャノン脚
		public Vector3	StTrnLeg2;					// Trans Start
		public Vector3	EdTrnLeg2;					// Trans End

		// メイン脚
		public Vector3	StTrnLeg1;					// Trans Start
		public Vector3	EdTrnLeg1;					// Trans End

		// サブウェポン脚
		public Vector3	StAngLeg3;					// Angle Start
		public Vector3	EdAngLeg3;					// Angle End

		// キャノン脚
		public Vector3	StAngLeg2;					// Angle Start
		public Vector3	EdAngLeg2;					// Angle End

		// メイン脚
		public Vector3	StAngLeg1;					// Angle Start
		public Vector3	EdAngLeg1;					// Angle End

		// コンストラクタ
		public LegAnimation(float _time,LegSelect _animeLegt,NikuEase.EASING _type,SeId _seId,
							Vector3 _stTrnLeg3,Vector3 _edTrnLeg3,
							Vector3 _stTrnLeg2,Vector3 _edTrnLeg2,
							Vector3 _stTrnLeg1,Vector3 _edTrnLeg1,
							Vector3 _stAngLeg3,Vector3 _edAngLeg3,
							Vector3 _stAngLeg2,Vector3 _edAngLeg2,
							Vector3 _stAngLeg1,Vector3 _edAngLeg1)
		{
			AnmTime = _time;						// アニメ時間
			AnmLeg = _animeLegt;
			EasingType = _type;
			SeId = _seId;

			// サブウェポン脚
			StTrnLeg3 = _stTrnLeg3;					// Trans Start
			EdTrnLeg3 = _edTrnLeg3;					// Trans End

			// キャノン脚
			StTrnLeg2 = _stTrnLeg2;					// Trans Start
			EdTrnLeg2 = _edTrnLeg2;					// Trans End

			// メイン脚
			StTrnLeg1 = _stTrnLeg1;					// Trans Start
			EdTrnLeg1 = _edTrnLeg1;					// Trans End

			// サブウェポン脚
			StAngLeg3 = _stAngLeg3;					// Angle Start
			EdAngLeg3 = _edAngLeg3;					// Angle End

			// キャノン脚
			StAngLeg2 = _stAngLeg2;					// Angle Start
			EdAngLeg2 = _edAngLeg2;					// Angle End

			// メイン脚
			StAngLeg1 = _stAngLeg1;					// Angle Start
			EdAngLeg1 = _edAngLeg1;					// Angle End
		}
	}
}
