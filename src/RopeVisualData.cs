/*
 * Stores two frame sequences for a rope, bounce and idle, each as a name list and a wait list. The
 * lists stay index-aligned because each Add method appends to both. Getters return the entry at
 * the index and fall back to entry 0 when the index is past the end. On an empty list they return
 * an empty string or 0. The index must not be negative, since only the upper bound is checked.
 */
using System; 
using System.Collections.Generic; 

public class RopeVisualData
{
	protected List<string> RopeIdlingNameList;
	protected List<float> RopeIdlingWaitList;
	protected List<string> RopeNameList;
	protected List<float> RopeWaitList;
	
	/// <summary>
	/// Null until SetDefaultSpriteName is called; no other code here sets it.
	/// </summary>
	protected string _DefaultSpriteName;
	
	public string DefaultSpriteName
	{
		get {
			return _DefaultSpriteName;
		}
	}
	
	public int IdlingRopeSpriteNum{
		get {
			return this.RopeIdlingNameList.Count ;
		}
	}
	
	public int RopeSpriteNum{
		get {
			return this.RopeNameList.Count ;
		}
	}
	
	public RopeVisualData()
	{
		this.RopeIdlingNameList = new List<string>();
		this.RopeIdlingWaitList = new List<float>();
		this.RopeNameList = new List<string>();
		this.RopeWaitList = new List<float>();
	}
	
	public void SetDefaultSpriteName(string _name)
	{
		this._DefaultSpriteName = _name ;
	}
	
	public void AddIdlingData(string _spriteName, float _waitTime)
	{
		this.RopeIdlingNameList.Add(_spriteName);
		this.RopeIdlingWaitList.Add(_waitTime);
	}
	
	public void AddData(string _spriteName, float _waitTime)
	{
		this.RopeNameList.Add(_spriteName);
		this.RopeWaitList.Add(_waitTime);
	}
	
	/// <summary>
	/// With NormalRope's nine frames, GetRopeName(9) returns the first name, which is bound_3 for
	/// TOP.
	/// </summary>
	public string GetRopeName(int _index)
	{
		if(_index < this.RopeNameList.Count){
			return this.RopeNameList[_index];
		}else if(this.RopeNameList.Count > 0){
			return this.RopeNameList[0];
		}else{
			return string.Empty;
		}
	}
	
	public float GetRopeWait(int _index)
	{
		if(_index < this.RopeWaitList.Count){
			return this.RopeWaitList[_index];
		}else if(this.RopeWaitList.Count > 0){
			return this.RopeWaitList[0];
		}else{
			return 0;
		}
	}
	
	public string GetIdlingRopeName(int _index)
	{
		if(_index < this.RopeIdlingNameList.Count){
			return this.RopeIdlingNameList[_index];
		}else if(this.RopeIdlingNameList.Count > 0){
			return this.RopeIdlingNameList[0];
		}else{
			return string.Empty;
		}
	}
	
	public float GetIdlingRopeWait(int _index)
	{
		if(_index < this.RopeIdlingWaitList.Count){
			return this.RopeIdlingWaitList[_index];
		}else if(this.RopeIdlingWaitList.Count > 0){
			return this.RopeIdlingWaitList[0];
		}else{
			return 0;
		}
	}
}
