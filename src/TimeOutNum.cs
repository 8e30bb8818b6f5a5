/*
 * Shows an integer as digit sprites. StartCountAnime stores the value, sets the container height
 * from a size factor and lays the digits out right to left from a centred start; StopCountAnime
 * hides every sprite and zeroes the value.
 */
using UnityEngine;

public class TimeOutNum : MonoBehaviour {
	private const string BASE_SPRITE_NAME = "num_multiTime_{0}";			//外部参照用
	private const float WIDTH_SPACE = 13.0f;									//スプライトのサイズに応じて変える
	private const int MAX_NUM_STR = 9;											//1桁の最大値
	private const float NUM_N_SIZE_POS = 45.0f;								//数字の表示位置

	[SerializeField] private UISprite[] G_NumSprList;
	[SerializeField] private Transform G_NumTrans;

	private int G_Num;			//引数
	private bool G_InitAnime;

	public TimeOutNum()
	{}

	private bool Initialize()
	{
		foreach (UISprite numSpr in G_NumSprList) {
			numSpr.spriteName = string.Format (BASE_SPRITE_NAME, 0);
			numSpr.MakePixelPerfect ();
			numSpr.enabled = false;
		}
		return true;
	}

	void Awake () {}

	void Start () {
		if (!Initialize ()) {
			Debug.LogError ("Initialize error:" + GetType ().FullName);
		}
	}

	public void StartCountAnime(int _val, float _size)
	{
		//残り時間からの計算
		G_Num = _val;
		// Height is 45 scaled by _size/0.56: 0.56 gives 45, 0.28 gives 22.5.
		float y_pos = NUM_N_SIZE_POS * (_size / 0.56f);
		G_NumTrans.localPosition = new Vector3 (0, y_pos, 0);
		UpdateCount ();
	}

	private void UpdateCount()
	{
		string numString = G_Num.ToString ();
		float firstPos = 0.0f;

		//中心に寄せる 桁数-1 * 6.5
		firstPos = 6.5f * (numString.Length - 1);
		// i walks the string from its last character while ii fills sprites from 0, so sprite 0
		// holds the ones digit; x starts at 6.5 × (digits − 1) and drops by 13 each, so "25" puts
		// 5 at 6.5 and 2 at -6.5. Digits past the array length are skipped.
		for (int i = numString.Length - 1, ii = 0; i >= 0; i--, ii ++) {
			if (ii < G_NumSprList.Length) {
				if (!G_NumSprList [ii].enabled) {
					G_NumSprList [ii].enabled = true;
				}

				G_NumSprList [ii].transform.localPosition = new Vector3(firstPos, G_NumSprList [ii].transform.localPosition.y, G_NumSprList [ii].transform.localPosition.z);

				//ここで数字確定
				if (G_NumSprList [ii].spriteName != string.Format (BASE_SPRITE_NAME, numString [i])) {
					G_NumSprList [ii].spriteName = string.Format (BASE_SPRITE_NAME, numString [i]);
					G_NumSprList [ii].MakePixelPerfect ();
				}
				firstPos -= WIDTH_SPACE;
			}
		}

		//1桁の場合は2桁目を非表示
		if(G_Num <= MAX_NUM_STR && G_NumSprList[1].enabled == true) {
		    G_NumSprList[1].enabled = false;
		}
	}

	public void StopCountAnime()
	{
		int listLen = G_NumSprList.Length;
		for (int i = 0; i < listLen; i++) {
			if(G_NumSprList[i].enabled == true) {
			    G_NumSprList[i].enabled = false;
			}
		}
		G_Num = 0;
	}
}
