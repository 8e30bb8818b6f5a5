/*
 * Draws a kanji one stroke segment at a time by raising the fill of six stroke sprites, then
 * animates the finished character for an attack and a red fade-out. Each stroke has its own phase
 * counter and a table of fill ranges, so repeated PlayStroke calls for the same stroke draw its
 * next segment. KanjiAttack pulses the whole character and starts the smoke. FadeOut turns the ink
 * red, shows and then fades an outline, and fades the strokes away. Init resets the fills, colours
 * and effects; the phase counters are created only when the object is built, and Init does not
 * reset them.
 */
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using Beltelio.Scene;
using UnityEngine;

public class Kakizome : BaseScript
{
	/// <summary>
	/// Holds one fill range for a stroke segment, read from strokeInfoDict by PlayStroke.
	/// </summary>
	internal class StartEndPair
	{
		private float start;
		private float end;

		public float Start
		{
			get
			{
				return start;
			}
		}

		public float End
		{
			get
			{
				return end;
			}
		}

		public StartEndPair(float _start, float _end)
		{
			start = _start;
			end = _end;
		}
	}

	/// <summary>
	/// Counts which segment of a stroke comes next, starting at 0 and cycling below the count given
	/// at construction.
	/// </summary>
	internal class StrokePhase
	{
		private int maxPhase;
		private int _phase;

		public int Phase
		{
			get
			{
				return _phase;
			}
		}

		public StrokePhase(int _phaseNumber)
		{
			_phase = 0;
			maxPhase = _phaseNumber;
		}

		/// <summary>
		/// Increments and wraps, so with 3 phases the sequence is 0, 1, 2, 0. The counter wraps
		/// back to 0 after the last segment, so a later call draws the first segment again.
		/// </summary>
		public void AdvancePhase()
		{
			_phase = ++_phase % maxPhase;
		}
	}

	[SerializeField]
	private ColorObject outlineColor;
	[SerializeField]
	private ParticleSystem outlineParticle;

	[SerializeField]
	private ColorObject strokeColor;
	[SerializeField]
	private Transform strokeBase;
	[SerializeField]
	private UISprite stroke1;
	[SerializeField]
	private UISprite stroke2;
	[SerializeField]
	private UISprite stroke3;
	[SerializeField]
	private UISprite stroke4;
	[SerializeField]
	private UISprite stroke5;
	[SerializeField]
	private UISprite stroke6;
	[SerializeField]
	private GameObject smoke;
	private readonly Color InkBlack = Color.black;

	private readonly Color InkRed = new Color(1f, 0.16f, 0f);

	/// <summary>
	/// The number of segments for each stroke. Each value must equal the number of entries for that
	/// stroke in strokeInfoDict; otherwise the lookup in PlayStroke would ask for a phase that has
	/// no entry.
	/// </summary>
	private Dictionary<int, StrokePhase> strokePhaseDict = new Dictionary<int, StrokePhase>
	{
		{ 1, new StrokePhase(2) },
		{ 2, new StrokePhase(4) },
		{ 3, new StrokePhase(3) },
		{ 4, new StrokePhase(3) },
		{ 5, new StrokePhase(3) },
		{ 6, new StrokePhase(3) }
	};
	/// <summary>
	/// Fill ranges per stroke and phase. Each range starts where the previous one ended, so the
	/// segments continue one another; for example, stroke 2 grows 0→0.3→0.37→0.61→0.75.
	/// </summary>
	private Dictionary<int, Dictionary<int, StartEndPair>> strokeInfoDict = new Dictionary<int, Dictionary<int, StartEndPair>>
	{
		{
			1,
			new Dictionary<int, StartEndPair>
			{
				{
					0,
					new StartEndPair(0f, 0.34f)
				},
				{
					1,
					new StartEndPair(0.34f, 1f)
				}
			}
		},
		{
			2,
			new Dictionary<int, StartEndPair>
			{
				{
					0,
					new StartEndPair(0f, 0.3f)
				},
				{
					1,
					new StartEndPair(0.3f, 0.37f)
				},
				{
					2,
					new StartEndPair(0.37f, 0.61f)
				},
				{
					3,
					new StartEndPair(0.61f, 0.75f)
				}
			}
		},
		{
			3,
			new Dictionary<int, StartEndPair>
			{
				{
					0,
					new StartEndPair(0f, 0.25f)
				},
				{
					1,
					new StartEndPair(0.25f, 0.65f)
				},
				{
					2,
					new StartEndPair(0.65f, 1f)
				}
			}
		},
		{
			4,
			new Dictionary<int, StartEndPair>
			{
				{
					0,
					new StartEndPair(0f, 0.36f)
				},
				{
					1,
					new StartEndPair(0.36f, 0.7f)
				},
				{
					2,
					new StartEndPair(0.7f, 1f)
				}
			}
		},
		{
			5,
			new Dictionary<int, StartEndPair>
			{
				{
					0,
					new StartEndPair(0f, 0.225f)
				},
				{
					1,
					new StartEndPair(0.225f, 0.7f)
				},
				{
					2,
					new StartEndPair(0.7f, 1f)
				}
			}
		},
		{
			6,
			new Dictionary<int, StartEndPair>
			{
				{
					0,
					new StartEndPair(0f, 0.44f)
				},
				{
					1,
					new StartEndPair(0.44f, 0.7f)
				},
				{
					2,
					new StartEndPair(0.7f, 1f)
				}
			}
		}
	};
	
	public override void Init()
	{
		base.Init();
		outlineColor.alpha = 0f;
		strokeColor.color = InkBlack;
		stroke1.fillAmount = 0f;
		stroke2.fillAmount = 0f;
		stroke3.fillAmount = 0f;
		stroke4.fillAmount = 0f;
		stroke5.fillAmount = 0f;
		stroke6.fillAmount = 0f;
		outlineParticle.gameObject.SetActive(false);
		smoke.SetActive(false);
	}
	
	/// <summary>
	/// Drives the sprite's fill linearly from _start to _end over _time seconds.
	/// </summary>
	private IEnumerator Stroke(UISprite _stroke, float _time, float _start, float _end)
	{
		yield return Fade.FloatFade(delegate(float _t)
		{
			float fill = _stroke.fillAmount = NikuEase.Lerp(_start, _end, _t, NikuEase.EASING.Linear);
		}, _time, false);
	}
	
	/// <summary>
	/// Looks up the stroke's current phase, reads that phase's fill range, and advances the phase
	/// before animating. Example: the first call for stroke 1 fills 0 to 0.34 and the second fills
	/// 0.34 to 1.
	/// </summary>
	public IEnumerator PlayStroke(int _strokeNum, float _time)
	{
		float start = 0f;
		float end = 1f;
		UISprite strokeObj;
		switch (_strokeNum)
		{
			case 1:
				strokeObj = stroke1;
				break;
			case 2:
				strokeObj = stroke2;
				break;
			case 3:
				strokeObj = stroke3;
				break;
			case 4:
				strokeObj = stroke4;
				break;
			case 5:
				strokeObj = stroke5;
				break;
			case 6:
				strokeObj = stroke6;
				break;
			// Stroke numbers outside 1 to 6 end the coroutine at once, before either dictionary is
			// read.
			default:
				yield break;
		}
		StrokePhase strokePhase = strokePhaseDict[_strokeNum];
		StartEndPair startEndPair = strokeInfoDict[_strokeNum][strokePhase.Phase];
		start = startEndPair.Start;
		end = startEndPair.End;
		strokePhase.AdvancePhase();
		yield return Stroke(strokeObj, _time, start, end);
	}

	/// <summary>
	/// Over 0.5 s the character grows from scale 1 to 2 while fading out, holds for 0.5 s, then
	/// snaps back to scale 1 and full alpha with an ExpoOut ease in 0.2 s before the smoke appears.
	/// </summary>
	public IEnumerator KanjiAttack()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector3 scaleS = Vector3.one;
		Vector3 scaleF = Vector3.one * 2f;
		Vector3 posS = Vector3.zero;
		Vector3 posF = Vector3.up * 500f;
		float alphaS = 1f;
		float alphaF = 0f;
		yield return Fade.FloatFade(delegate(float _t)
		{
			strokeBase.localScale = NikuEase.Lerp(scaleS, scaleF, _t, NikuEase.EASING.Linear);
			strokeColor.alpha = NikuEase.Lerp(alphaS, alphaF, _t, NikuEase.EASING.Linear);
		}, 0.5f, false);
		yield return this.WaitForFixedSeconds(0.5f);
		yield return Fade.FloatFade(delegate(float _t)
		{
			strokeBase.localScale = NikuEase.Lerp(scaleF, scaleS, _t, NikuEase.EASING.ExpoOut);
			strokeColor.alpha = NikuEase.Lerp(alphaF, alphaS, _t, NikuEase.EASING.ExpoOut);
		}, 0.2f, false);
		smoke.SetActive(true);
	}

	/// <summary>
	/// For the first 0.5 s the ink shifts from black to red and the outline fades in. The outline
	/// and stroke fade-outs then run in parallel, over 1.2 s and 0.8 s. The outline particles start
	/// 0.5 s into those fades, and the routine returns 1 s after both fades finish.
	/// </summary>
	public IEnumerator FadeOut()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield return Fade.FloatFade(delegate(float _t)
		{
			strokeColor.color = NikuEase.Lerp(InkBlack, InkRed, _t, NikuEase.EASING.Linear);
			outlineColor.alpha = NikuEase.Lerp(0f, 1f, _t, NikuEase.EASING.Linear);
		}, 0.5f, false);
		Coroutine outline = StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			outlineColor.alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.QuadOut);
		}, 1.2f, false));
		Coroutine stroke = StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			strokeColor.alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.QuadOut);
		}, 0.8f, false));
		yield return this.WaitForFixedSeconds(0.5f);
		outlineParticle.gameObject.SetActive(true);
		yield return outline;
		yield return stroke;
		yield return this.WaitForFixedSeconds(1f);
	}
}
