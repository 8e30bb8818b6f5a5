/*
 * A static pool of TargetAim objects: Entry adds one and StopAll, DispObj and GetDumpText walk
 * every entry. GetIdleObj hands out the first object whose IsActive is false, after stamping it
 * with a slot id (default -1). It returns null when none is idle.
 */
using System.Collections.Generic;
using System.Text;
public static class TargetAimManager
{
	public   const int    TARGET_ENTRY_CNT  = 20 ;
	private static List<TargetAim> TargetObjList;

	static TargetAimManager()
	{
		TargetObjList  = new List<TargetAim>();
	}
	
	public static int ChkTargetCnt()
	{
		if(TargetObjList!=null){
			return TargetObjList.Count ;
		}else{
			return 0 ;	
		}
	}
	public static bool HasIdleObj { get
    {
		int		i ;
		for(i=0;i<TargetObjList.Count;i++){
			if(TargetObjList[i].IsActive==false){
				return true ;
			}
		}
		return false ;
    }}
	
	public static void Entry( TargetAim _obj )
	{
		TargetObjList.Add(_obj);
	}
	
	public static TargetAim GetIdleObj(int _slotId = -1)
	{
		int		i ;
		for(i=0;i<TargetObjList.Count;i++){
			if(TargetObjList[i].IsActive==false){
				TargetObjList[i].RinkSlotId = _slotId;
				return TargetObjList[i] ;
			}
		}
		return null ;
	}
	
	public static void StopAll()
	{
		for( int i=0; i<TargetObjList.Count; ++i ){
			TargetObjList[i].Stop() ;
		}
	}
	
	public static void Clear()
	{
		TargetObjList.Clear() ;
	}

	/// <summary>
	/// Toggles only targets bound to another slot: for slot 2, targets with RinkSlotId 0 or 3
	/// change, while 2 and the unbound -1 are left alone.
	/// </summary>
	public static void DispObj(bool _b,int _slot_id)
	{
		for(int i=0;i<TargetObjList.Count;i++)
		{
			if( TargetObjList[i].RinkSlotId!=_slot_id &&TargetObjList[i].RinkSlotId!=-1)
			{
				TargetObjList[i].DispSclaeTarget(_b);
			}
		}
	}
	
	public static string GetDumpText()
	{
		var result = new StringBuilder();
		TargetObjList.ForEach(aTarget => result.Append(aTarget.ToString()).Append("\n") );
		return result.ToString();
	}
}
