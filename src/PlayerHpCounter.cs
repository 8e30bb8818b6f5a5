/*
 * Renders HP as digit sprites: current HP is right-aligned, max HP is left-aligned, and spare
 * sprites are disabled.
 */
using UnityEngine;

public class PlayerHpCounter : MonoBehaviour
{
	[SerializeField]
	string SpriteBaseName;	

	[SerializeField]
	UISprite[]	CurrentNumSprite;

	[SerializeField]
	UISprite[]	MaxNumSprite;


	// Use this for initialization
	void Start()
	{

	}
	
	// Update is called once per frame
	void Update()
	{
	
	}

	/// <summary>
	/// Pairs sprites and digits from the end backwards, so 57 in three slots gives off, 5, 7; extra
	/// leading digits are dropped.
	/// </summary>
	public void SetCurrentHP(int _val)
	{
		string _valStr = _val.ToString();
		int _tmpLength = _valStr.Length-1;

		for(int i = CurrentNumSprite.Length-1; i >= 0; --i){
			if(_tmpLength < 0){
				CurrentNumSprite[i].enabled = false;
			}else{
				CurrentNumSprite[i].enabled = true;
				CurrentNumSprite[i].spriteName  = SpriteBaseName + _valStr[_tmpLength];
				CurrentNumSprite[i].MakePixelPerfect();
			}
			_tmpLength--;
		}
	}

	/// <summary>
	/// Fills from the first sprite and returns the full digit count, even when there are fewer
	/// sprites than digits.
	/// </summary>
	public int SetMaxHP(int _val)
	{
		string _valStr = _val.ToString();
		int _tmpLength = 0;


		for ( int i = 0; i < MaxNumSprite.Length; ++i)
		{
			if(_tmpLength > _valStr.Length-1){
				MaxNumSprite[i].enabled = false;
			}else{
				MaxNumSprite[i].enabled = true;
				MaxNumSprite[i].spriteName  = SpriteBaseName + _valStr[_tmpLength];
				MaxNumSprite[i].MakePixelPerfect();
			}
			_tmpLength++;
		}


		return _valStr.Length;
	}
}
