namespace Niku.Models.Data {
	using UnityEngine;
	using System;
	using Dev = Beltelio.TsubopediUtil;
	using DB = Niku.Databank.Data;
	
	/// <summary>
	/// コロシアムタッグ試合部屋情報クラス
	/// </summary>
	[Serializable]
	public class ColiseumTagRoomData : ColiseumTagRoomDataGenerated {
	}
}
