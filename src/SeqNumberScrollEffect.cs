/*
 * Scrolls a child UISprite vertically for a set time and then shows a final sprite. SetTimer
 * stores the sprite name, duration and direction, and StartTimer begins the run. FixedUpdate moves
 * the offset 400 units per second and wraps it every 32 units; on the first wrap after time runs
 * out, it resets to 0, sets the sprite name and stops. A normal finish sends
 * FinishedScrollingNumbers to the object named DonResult, while SetFinalNumber forces a quick
 * finish with no message.
 */
using UnityEngine;

public class SeqNumberScrollEffect : UIBase
{
	private UISprite		numberObj;
	private bool			effectFinished;

	private bool			finalflg;

	public float			effectTime = 2.0f;
	public float			speed = 5;
	public float			size = 32;
	
	public string			finalNumber;
	
	private EFFECT_MOVE_TYPE effectMoveType;
	public enum BUTTONEFFECT_TYPE
	{
		WOBBLE,
		RESIZE
	}
	
	public enum EFFECT_MOVE_TYPE
	{
		EFFECT_NONE,
		EFFECT_DOWN,
		EFFECT_UP
	}

	protected override void Awake()
	{
		// Starts idle; FixedUpdate does nothing until StartTimer or SetFinalNumber clears this.
		effectFinished = true;
	}

	public void StartTimer()
	{
		effectFinished = false;
	}

	public void SetTimer(string _finalNumber, float _effectTime, int _effectMoveType)
	{
		finalNumber = _finalNumber;
		effectTime = _effectTime;
		// The int maps to EFFECT_MOVE_TYPE: 1 scrolls down, and any other value scrolls up.
		effectMoveType = (EFFECT_MOVE_TYPE)_effectMoveType;
	}
	
	private float ofy;

	protected override void FixedUpdate ()
	{
		if( effectFinished == false)
		{
			// Clamped at 0 so that the exact comparison with 0 below can end the run.
			effectTime -= Time.deltaTime;
			
			if(effectTime <= 0)
			{
				effectTime = 0;
			}
			
			if(effectMoveType == EFFECT_MOVE_TYPE.EFFECT_DOWN)
			{
				//数値を下に流す
				ofy -= Time.deltaTime*400;
			}else
			{
				//数値を上に流す
				ofy += Time.deltaTime*400;
			}
			
			// The first active step only looks up the sprite, though the offset still moves; the
			// sprite is hidden there if a forced finish is pending.
			if (numberObj == false)
			{
				//数値の親を取得する
				numberObj = transform.GetComponentInChildren<UISprite>();
				
				if(finalflg == true)
				{
					numberObj.alpha = 0;
				}
			}
			else
			{
				if(effectMoveType == EFFECT_MOVE_TYPE.EFFECT_DOWN)
				{
					//下へのスクロールが個数分流れたら
					if(ofy < -32)
					{
						// With a 0.02 second step the offset moves 8 units, so 0, -8, ..., -40
						// crosses the threshold on the fifth step and wraps to -8 while time
						// remains.
						if(effectTime == 0)
						{
							//数値を全て流し終わった時の画面上での正しい値の設定方法変更
							//設定しなおす前にofyを0に初期化しないと不具合が発生する
							ofy = 0.0f;
							
							//数値を新しくセットする
							numberObj.spriteName = finalNumber;
							effectFinished = true;

							//カウントストップ処理は呼ばれないようにしておく
							if (finalflg == true)
							{
								numberObj.alpha = 1;
							}else
							{
								//カウントストップ処理を呼ぶ
								GameObject obj = GameObject.Find("DonResult");
								obj.SendMessage("FinishedScrollingNumbers");
							}
							
						}else
						{
							ofy += 32;
						}
					}
				}else
				{
					//上へのスクロールが個数分流れたら
					if(ofy > 32)
					{
						if(effectTime == 0)
						{
							//数値を全て流し終わった時の画面上での正しい値の設定方法変更
							//設定しなおす前にofyを0に初期化しないと不具合が発生する
							ofy = 0.0f;
							
							//数値を新しくセットする
							numberObj.spriteName = finalNumber;
							effectFinished = true;

							//カウントストップ処理は呼ばれないようにしておく
							if (finalflg == true)
							{
								numberObj.alpha = 1;
							}else
							{
								//カウントストップ処理を呼ぶ
								GameObject obj = GameObject.Find("DonResult");
								obj.SendMessage("FinishedScrollingNumbers");
							}
						}else{
							ofy -= 32.0f;
						}
					}
				}
				
				Vector3 localPos = numberObj.cachedTransform.localPosition;
				localPos = new Vector3(localPos.x,ofy,localPos.z);
				// Only y changes; on the finishing step the sprite returns to 0.
				numberObj.cachedTransform.localPosition = localPos;
			}
		}
	}

	public void SetFinalNumber()
	{
		effectFinished = false;
		effectTime = 0;
		if(effectMoveType == EFFECT_MOVE_TYPE.EFFECT_DOWN)
		{
			// Starting 8 units past the threshold, the next step that has the sprite crosses it
			// while effectTime is already 0, which ends the scroll at once.
			ofy = -40;
		}else
		{
			ofy = 40;
		}
		// Marks a forced finish: the sprite is hidden on lookup, shown again at the end, and
		// DonResult is not notified.
		finalflg = true;
	}
}
