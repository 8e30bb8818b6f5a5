namespace Niku.Models.Data {
	using UnityEngine;
	using System;
	
	/// <summary>
	/// コロシアムタッグ試合部屋情報クラス
	/// </summary>
	[Serializable]
	public class ColiseumTagRoomData : ColiseumTagRoomDataGenerated {
	}
}
