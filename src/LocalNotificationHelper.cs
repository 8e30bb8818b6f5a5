/*
 * Schedules the game's local push notifications and keeps the player's reservations for them in
 * PlayerPrefs. Hero reservations (kizuna awakening and ope) are stored as comma- and
 * percent-delimited strings. They are parsed lazily into HeroReserveNotifData lists and written
 * back through the cached-list setters, while event and colosseum reservations are plain int ID
 * lists. ResetAllLocalPushNotification is the main entry point: it cancels everything, then
 * schedules daily campaign pushes, then reserved pushes gathered into the shared reserveNotifData
 * list, then event and colosseum alarms not already covered by that list, and finally the
 * stamina-full alert. currentNotificationCount counts each push scheduled since the last reset.
 */
using UnityEngine;
using System;
using Beltelio;
using Niku.Models.Data;
using Beltelio.Util;
using System.Linq;
using System.Collections.Generic;

public class LocalNotificationHelper
{
	public static bool isDebug = false;

	/// <summary>
	/// Read once when the class is first initialised and used as the title of every push scheduled
	/// here; the message carries the specific text.
	/// </summary>
	private static string applicationTitle = UnityEngine.Application.productName;

	// id_1 -> Kakusei  : kizunaEvolutionID
	//         Ope      : equipmentID
	// id_2 -> type : PlayerHeroID
	public class ReserveNotifData
	{
		public string message = string.Empty;
		public DateTime startAt;
		/// <summary>
		/// Holds the event or colosseum schedule ID that triggers the push; for hero reservations
		/// it is the matching event schedule's id, which lets ResetAllLocalPushNotification avoid
		/// scheduling that event twice.
		/// </summary>
		public int notifId;
		public ReserveType type;
		public string targetReserveName = string.Empty;

		/// <summary>
		/// Set only for kizuna awakening and limit-break entries, parsed from the stored id_2;
		/// other entries keep the default 0.
		/// </summary>
		public long reservedPlayerHeroId;
		public ReserveNotifData( string message, DateTime startAt, int notifId, ReserveType type, string targetReserveName = "", long reservedPlayerHeroId = 0 )
		{
			this.message = message;
			this.startAt = startAt;
			this.notifId = notifId;
			this.type = type;
			this.targetReserveName = targetReserveName;
			this.reservedPlayerHeroId = reservedPlayerHeroId;
		}
		
		/// <summary>
		/// Maps type to a Japanese display label; Colloseum and any value not matched earlier fall
		/// through to the colosseum label.
		/// </summary>
		public string typeName
		{
			get
			{
				return type == LocalNotificationHelper.ReserveType.Ope ? "オペ" : type == LocalNotificationHelper.ReserveType.Kakusei ? "絆覚醒" : type == LocalNotificationHelper.ReserveType.GenkaiToppa ? "限界突破" : type == LocalNotificationHelper.ReserveType.Event ? "イベント" : "コロシアム";
			}
		}
		
		/// <summary>
		/// Used by ResetAllLocalPushNotification to tell colosseum entries from event entries,
		/// since notifId holds either kind of ID.
		/// </summary>
		public bool isColiseum
		{
			get
			{
				return type == ReserveType.Colloseum;
			}
		}
	}

	/// <summary>
	/// One reservation parsed from a PlayerPrefs key string. id_1 and id_2 stay strings and are
	/// parsed to numbers only where used. questsList holds one entry per material slot, each with
	/// its quest IDs.
	/// </summary>
	public class HeroReserveNotifData
	{
		public string id_1 = string.Empty;
		public string id_2 = string.Empty;

		public List<NotificationQuestLists> questsList;
		public ReserveType type;

		public HeroReserveNotifData( string id_1, string id_2, List<NotificationQuestLists> questList, ReserveType type )
		{
			this.id_1 = id_1;
			this.id_2 = id_2;
			this.questsList = questList;
			this.type = type;
		}

		public string typeName
		{
			get
			{
				return type == LocalNotificationHelper.ReserveType.Ope ? "オペ" : type == LocalNotificationHelper.ReserveType.Kakusei ? "絆覚醒" : type == LocalNotificationHelper.ReserveType.GenkaiToppa ? "限界突破" : type == LocalNotificationHelper.ReserveType.Event ? "イベント" : "コロシアム";
			}
		}

		/// <summary>
		/// True when any material slot lists questId; an empty questsList gives false.
		/// </summary>
		public bool ContainsQuestId( int questId )
		{
			for ( int i = 0; i < questsList.Count; i++ )
			{
				for ( int j = 0; j < questsList[ i ].questIds.Count; j++ )
				{
					if ( questsList[ i ].questIds.Contains( questId ) ) return true;
				}
			}
			return false;
		}
	}
	
	/// <summary>
	/// Shared output buffer, cleared and refilled by SetBookingNotification and then read by
	/// ResetAllLocalPushNotification to skip duplicate event and colosseum alarms, so its contents
	/// reflect the last booking pass.
	/// </summary>
	public static List<ReserveNotifData> reserveNotifData = new List<ReserveNotifData>();

	/// <summary>
	/// Persisted hero lists carry Kakusei or Ope. GenkaiToppa is only assigned to a
	/// ReserveNotifData when the kizuna evolution has overLimit set, and Event and Colloseum come
	/// from the int ID lists.
	/// </summary>
	public enum ReserveType
	{
		Colloseum = 0,
		Event = 1,
		Ope = 2,
		Kakusei = 3,
		GenkaiToppa = 4,
	}

	/// <summary>
	/// One material slot of a hero reservation: materialIndex identifies the slot and questIds
	/// lists its quests. It is serialised as materialIndex followed by %-separated quest IDs.
	/// </summary>
	public class NotificationQuestLists
	{
		public int materialIndex;
		public List<int> questIds = new List<int>();
	}

	/// <summary>
	/// Searches both hero reservation lists through allHeroNotifData, which builds a new combined
	/// list on each call; event and colosseum reservations are not considered.
	/// </summary>
	public static bool IsQuestReserved( int questId )
	{
		for ( int i = 0; i < allHeroNotifData.Count; i++ )
		{
			for ( int j = 0; j < allHeroNotifData[ i ].questsList.Count; j++ )
			{
				if ( allHeroNotifData[ i ].questsList[ j ].questIds.Contains( questId ) ) return true;
			}
		}
		return false;
	}


	#region Hero Kakusei
	/// <summary>
	/// Asks for confirmation before heroes in dataList are used as material when any of them is a
	/// kizuna awakening reservation target, matched by comparing the hero's id as a string with
	/// id_2. Ope reservations are not checked here. With no match, onOk runs immediately; otherwise
	/// it runs only after the dialog closes, and only if the yes button was pressed.
	/// </summary>
	public static void CheckReservedHero( List<PlayerHeroData> dataList, System.Action onOk, string actionText )
	{
		List<HeroReserveNotifData> reservedData = new List<HeroReserveNotifData>();
		for ( int i = 0; i < dataList.Count; i++ )
		{
			for ( int j = 0; j < kakuseiCachedHeroReserveNotification.Count; j++ )
			{
				if ( kakuseiCachedHeroReserveNotification[ j ].id_2 == dataList[ i ].id.ToString() )
				{
					reservedData.Add( kakuseiCachedHeroReserveNotification[ j ] );
					// Stops at the first reservation for this hero, so each hero adds at most one
					// entry and the count reflects heroes rather than reservations.
					break;
				}
			}
		}
		if ( reservedData.Count == 0 )
		{
			onOk.Call();
			return;
		}

		string title = "注意";
		string message = string.Format( "{0}素材の中に、予約素材の対象バトル超人\nが含まれています。\n本当に{0}しますか？", actionText );
		// With exactly one match, the message names that hero and picks the limit-break or
		// awakening label from its isCanOverLimit flag; hero is taken from dataList, where the
		// match was found.
		if ( reservedData.Count == 1 )
		{
			var hero = dataList.Find( ( aHero ) => aHero.id.ToString() == reservedData[ 0 ].id_2 );
			message = string.Format( "{0} {1}の対象超人です。\n本当に{2}しますか？", hero.name, hero.heroData.isCanOverLimit ? "限界突破" : "絆覚醒", actionText );
		}
		// isOk is captured by both lambdas: the yes button sets it and onClosed reads it when the
		// window closes, so the no button or any other close leaves onOk uncalled.
		bool isOk = false;
		
		System.Action onClosed = () => {
			if ( isOk )
			{
				onOk.Call();
			}
		};
		System.Action onOkButton = () => {
			isOk = true;
		};
		DynamicMessageWindowScene.Open( title, message, new Button.Params{ labelText = "いいえ", onClicked = null }, new Button.Params{ labelText = "はい", onClicked = onOkButton }, null, onClosed, false );
	}
	/// <summary>
	/// Sum of reserved quest IDs across both hero lists; each getter reloads its list from
	/// PlayerPrefs first.
	/// </summary>
	public static int totalHeroBookingNotif { get { return totalOpeBookingNotification + totalKakuseiBookingNotification; } }

	/// <summary>
	/// Removes questId from every material slot in both hero lists. The cached lists are edited in
	/// place and then assigned back through the setters, which is what writes the change to
	/// PlayerPrefs; without the assignments the removal would exist only in memory. Slots left
	/// empty are kept.
	/// </summary>
	public static void RemoveDropHeroNotifDataByQuestId( int questId )
	{
		List<HeroReserveNotifData> cacheKakusei = kakuseiCachedHeroReserveNotification;
		for ( int i = 0; i < cacheKakusei.Count; i++ )
		{
			for ( int j = 0; j < cacheKakusei[ i ].questsList.Count; j++ )
			{
				cacheKakusei[ i ].questsList[ j ].questIds.Remove( questId );
			}
		}
		kakuseiCachedHeroReserveNotification = cacheKakusei;

		List<HeroReserveNotifData> cacheOpe = opeCachedHeroReserveNotification;
		for ( int i = 0; i < cacheOpe.Count; i++ )
		{
			for ( int j = 0; j < cacheOpe[ i ].questsList.Count; j++ )
			{
				cacheOpe[ i ].questsList[ j ].questIds.Remove( questId );
			}
		}
		opeCachedHeroReserveNotification = cacheOpe;
	}

	/// <summary>
	/// Upper limit on hero reservations, taken from BattleValueData.maxReservableCount.
	/// </summary>
	public static int maxHeroBookingNotif { get { return BattleValueData.maxReservableCount; } }
	public static int totalKakuseiBookingNotification
	{
		get
		{
			// Clearing the cache makes the next access re-parse from PlayerPrefs, so the count
			// reflects what is stored. Each quest ID counts once: slots [100,101] and [200] give
			// 3.
			_kakuseiCachedHeroReserveNotification = null;
			int count = 0;
			for ( int i = 0; i < kakuseiCachedHeroReserveNotification.Count; i++ )
			{
				for ( int j = 0; j < kakuseiCachedHeroReserveNotification[ i ].questsList.Count; j++ )
				{
					count += kakuseiCachedHeroReserveNotification[ i ].questsList[ j ].questIds.Count;
				}
			}
			return count;
		}
	}

	/// <summary>
	/// Persisted ope reservation keys; each get reads from PlayerPrefs and each set saves
	/// immediately.
	/// </summary>
	private static List<string> opeNotifPlayerPref
	{
		get
		{
			return PlayerPrefsX.GetStringList( "niku_ope_booking_notification_list" );
		}
		set
		{
			PlayerPrefsX.SetStringListAndSave( "niku_ope_booking_notification_list", value );
		}
	}

	/// <summary>
	/// Persisted kizuna awakening reservation keys, read and saved the same way as the ope keys.
	/// </summary>
	private static List<string> kakuseiNotifPlayerPref
	{
		get
		{
			return PlayerPrefsX.GetStringList( "niku_kakusei_booking_notification_list" );
		}
		set
		{
			PlayerPrefsX.SetStringListAndSave( "niku_kakusei_booking_notification_list", value );
		}
	}

	/// <summary>
	/// Lazy cache of the parsed kizuna awakening list; null means not loaded. The getter hands out
	/// this same list object, so in-place edits change the cache but reach PlayerPrefs only when a
	/// list is assigned to the property.
	/// </summary>
	private static List<HeroReserveNotifData> _kakuseiCachedHeroReserveNotification = null;
	public static List<HeroReserveNotifData> kakuseiCachedHeroReserveNotification
	{
		get
		{
			if ( _kakuseiCachedHeroReserveNotification == null )
			{
				_kakuseiCachedHeroReserveNotification = GetHeroReserveNotifDataByKeys( kakuseiNotifPlayerPref, ReserveType.Kakusei );
			}
			return _kakuseiCachedHeroReserveNotification;
		}
		set
		{
			// Serialises and saves first, then caches, so PlayerPrefs and the cache hold the same
			// content after a set.
			kakuseiNotifPlayerPref = GetHeroReserveKeys( value );
			_kakuseiCachedHeroReserveNotification = value;
		}
	}

	/// <summary>
	/// Lazy cache of the parsed ope list, with the same null-means-unloaded rule as the awakening
	/// cache.
	/// </summary>
	private static List<HeroReserveNotifData> _opeCachedHeroReserveNotification = null;
	public static List<HeroReserveNotifData> opeCachedHeroReserveNotification
	{
		get
		{
			if ( _opeCachedHeroReserveNotification == null )
			{
				_opeCachedHeroReserveNotification = GetHeroReserveNotifDataByKeys( opeNotifPlayerPref, ReserveType.Ope );
			}
			return _opeCachedHeroReserveNotification;
		}
		set
		{
			opeNotifPlayerPref = GetHeroReserveKeys( value );
			_opeCachedHeroReserveNotification = value;
		}
	}

	/// <summary>
	/// Forces the next getter access to re-parse from PlayerPrefs; with both flags false nothing
	/// changes.
	/// </summary>
	public static void ClearHeroReserveNotifCache( bool kakusei = false, bool ope = false )
	{
		if ( kakusei ) _kakuseiCachedHeroReserveNotification = null;
		if ( ope ) _opeCachedHeroReserveNotification = null;
	}

	/// <summary>
	/// Parses keys of the form id_1,id_2,slot,slot... where each slot is
	/// materialIndex%questId%questId... For example, "12,345,0%100%101,1%200" yields id_1 "12",
	/// id_2 "345" and slots 0:[100,101] and 1:[200]. Empty keys are skipped. A key with fewer than
	/// two fields, or with a non-numeric index or quest ID, throws.
	/// </summary>
	private static List<HeroReserveNotifData> GetHeroReserveNotifDataByKeys( List<string> keys, ReserveType type )
	{
		List<HeroReserveNotifData> list = new List<HeroReserveNotifData>();
		foreach ( var key in keys )
		{
			if ( string.IsNullOrEmpty( key ) ) continue;
			
			//予約PlayerHeroId,予約素材のドロップ進行状況バトルQuestID(素材の種類数だけあり、素材の種類インデックス%予約QuestIdのかたちで連ねられる
			var contents = key.Split( ',' );
			//オペレーション or 絆覚醒
			string id_1 = contents[ 0 ];
			//プレイヤーヒーローのID
			string id_2 = contents[ 1 ];
			List<NotificationQuestLists> questsList = new List<NotificationQuestLists>();
			// Fields from index 2 onward are slots, so a key with only id_1 and id_2 gives an
			// empty questsList.
			for ( int i = 2; i < contents.Length; i++ )
			{
				var content = contents[ i ].Split( '%' );

				NotificationQuestLists perMaterialQuestList = new NotificationQuestLists();
				perMaterialQuestList.materialIndex = int.Parse( content[ 0 ] );
				for ( int j = 1; j < content.Length; j++ )
				{
					perMaterialQuestList.questIds.Add( int.Parse( content[ j ] ) );
				}
				questsList.Add( perMaterialQuestList );
			}

			var data = new HeroReserveNotifData( id_1, id_2, questsList, type );
			list.Add( data );
		}
		return list;
	}

	/// <summary>
	/// Builds one key per reservation in the format GetHeroReserveNotifDataByKeys reads. For
	/// example, ids "12" and "345" with slots 0:[100,101] and 1:[200] give
	/// "12,345,0%100%101,1%200". A reservation with no slots is left out, so the next set drops it
	/// from storage; a slot with no quest IDs is written as its index alone.
	/// </summary>
	private static List<string> GetHeroReserveKeys( List<HeroReserveNotifData> value )
	{
		List<string> list = new List<string>();
		for ( int i = 0; i < value.Count; i++ )
		{
			//オペ,生の場合
			List<NotificationQuestLists> questsList = value[ i ].questsList;
			//素材の候補がない時はオペ生予約はないのでスキップ
			if ( questsList.Count == 0 ) continue;

			string keyWithoutMaterials = string.Format( "{0},{1}", value[ i ].id_1, value[ i ].id_2 );
			//素材の候補ごとに(調達が高確率にできる所)
			for ( int j = 0; j < questsList.Count; j++ )
			{
				string perMaterialQuestList = questsList[ j ].materialIndex.ToString();
				//素材の候補の中のクエストごとに
				for ( int k = 0; k < value[ i ].questsList[ j ].questIds.Count; k++ )
				{
					// Appends each quest ID after a %, growing "0" to "0%100" and then
					// "0%100%101".
					perMaterialQuestList = string.Format( "{0}%{1}", perMaterialQuestList, value[ i ].questsList[ j ].questIds[ k ] );
				}
				keyWithoutMaterials = string.Format( "{0},{1}", keyWithoutMaterials, perMaterialQuestList );
			}

			list.Add( keyWithoutMaterials );
		}
		return list;
	}

	#region Ope
	public static int totalOpeBookingNotification
	{
		get
		{
			// Same reload-then-count logic as totalKakuseiBookingNotification, applied to the ope
			// list.
			_opeCachedHeroReserveNotification = null;
			int count = 0;
			for ( int i = 0; i < opeCachedHeroReserveNotification.Count; i++ )
			{
				for ( int j = 0; j < opeCachedHeroReserveNotification[ i ].questsList.Count; j++ )
				{
					count += opeCachedHeroReserveNotification[ i ].questsList[ j ].questIds.Count;
				}
			}
			return count;
		}
	}

	#endregion
	#endregion


	#region  Event
	/// <summary>
	/// Reserved event schedule IDs stored in PlayerPrefs; a list obtained from the getter must be
	/// assigned back for changes to be stored.
	/// </summary>
	public static List<int> eventBookingNotification
	{
		get
		{
			return PlayerPrefsX.GetIntList( "niku_event_booking_notification_list" );
		}
		set
		{
			PlayerPrefsX.SetIntList( "niku_event_booking_notification_list", value );
		}
	}

	/// <summary>
	/// Keeps only reservations whose event schedule has a different questId, looking each ID up in
	/// EventScheduleData, and stores the filtered list.
	/// </summary>
	public static void RemoveEventBookingNotificationByQuestId( int questId )
	{
		var list = eventBookingNotification;
		eventBookingNotification = list.FindAll( ( anEvent ) => EventScheduleData.GetDataById( anEvent ).questId != questId );
	}
	#endregion

	#region Colosseum
	/// <summary>
	/// Reserved colosseum schedule IDs; like the event list, it is read and written as a whole.
	/// </summary>
	private static List<int> coliseumBookingNotification
	{
		get
		{
			return PlayerPrefsX.GetIntList( "niku_coliseum_booking_notification_list" );
		}
		set
		{
			PlayerPrefsX.SetIntList( "niku_coliseum_booking_notification_list", value );
		}
	}
	#endregion

	/// <summary>
	/// Always int.MaxValue; it is reported in GetDumpedText.
	/// </summary>
	public static int MaxNotificationCount
	{
		get
		{
			int maxCount = int.MaxValue;
			return maxCount;
		}
	}

	//LocalPushNotification MaxCount
	public static int currentNotificationCount { get; private set; }

	private const int DebugSecond = 20;
	/// <summary>
	/// 345600 seconds. Event and colosseum alarms are scheduled only when their start is more than
	/// 0 and less than this many seconds away.
	/// </summary>
	private const int FourDaysSeconds = 4 * 24 * 60 * 60;
	private const string PlayerPrefsKeyStaminaNotificationId = "niku_staminaNotificationId";

	/// <summary>
	/// Wraps LocalNotificationManager and returns the id it gives back. When Config.isDebug is set,
	/// it also records a readable line keyed by that id in reservedPushDict for GetDumpedText; a
	/// later push with the same id overwrites the entry.
	/// </summary>
	public static int ScheduleNotification( int seconds, string title, string message, string typeId, int notifyId = 0, string soundName = null )
	{
		int result = LocalNotificationManager.ScheduleNotification( seconds, title, message, typeId, notifyId, soundName );
		
		if ( Config.isDebug )
		{
			string text = "通知日時:" + DateTimeUtil.Now.AddSeconds( seconds ).ToString( "MM/dd HH:mm:ss" ) + " " + title + ":" + message + "\n typeId=" + typeId + " result=" + result + "\n";
			reservedPushDict[ result ] = text;
		}
		
		return result;
	}
	
	/// <summary>
	/// Cancels every scheduled push and resets the stored stamina id to 0, so
	/// ResetStaminaLocalPushNotification will not try to discard one that is already gone.
	/// </summary>
	public static void CancelAllLocalNotifications()
	{
		if ( Config.isDebug )
		{
			reservedPushDict.Clear();
		}
		LocalNotificationManager.CancelAllLocalNotifications();
		staminaNotificationId = 0;
	}
	
	/// <summary>
	/// Schedules a push for publishAt relative to nowTime, using the application title. The cast
	/// truncates, so 0.9 seconds becomes 0; like any past time, it is skipped and not counted.
	/// </summary>
	private static void SetNotification( DateTime publishAt, DateTime nowTime, string pushTitle, int pushNotificationIdentifier )
	{
		var span = publishAt - nowTime;
		var publishAtSeconds = ( int )span.TotalSeconds;
		if ( publishAtSeconds > 0 )
		{
			ScheduleNotification( publishAtSeconds, applicationTitle, pushTitle, string.Empty, pushNotificationIdentifier );
			currentNotificationCount++;
		}
	}
	
	#region DailyCampaignPush
	private static List<DailyCampaignPushNotificationData> dailyCampaignPushList = new List<DailyCampaignPushNotificationData>();
	/// <summary>
	/// Schedules each campaign push supplied by SetDailyCampaignPushList, but only when the global
	/// notification setting is on; the list is kept for later resets.
	/// </summary>
	public static void SetDailyCampaignPush( DateTime nowTime )
	{
		
		if ( SettingsManager.instance.notificationEnable )
		{
			for ( int i = 0; i < dailyCampaignPushList.Count; i++ )
			{
				SetNotification( dailyCampaignPushList[ i ].publishAt, nowTime, dailyCampaignPushList[ i ].pushTitle, dailyCampaignPushList[ i ].pushNotificationIdentifier );
			}
		}
	}
	#endregion

	#region BookingNotification
	/// <summary>
	/// Rebuilds reserveNotifData from event, colosseum and hero reservations, sorts it by startAt
	/// so pushes are scheduled earliest first, then schedules each. No notification setting is
	/// checked here.
	/// </summary>
	public static void SetBookingNotification( DateTime nowTime )
	{
		reserveNotifData.Clear();
		SetEventBookingNotification( nowTime );
		SetDropHeroNotification( nowTime );
		reserveNotifData.Sort( ( ReserveNotifData x, ReserveNotifData y ) => x.startAt.CompareTo( y.startAt ) );
		for ( int i = 0; i < reserveNotifData.Count; i++ )
		{
			SetNotification( reserveNotifData[ i ].startAt, nowTime, reserveNotifData[ i ].message, reserveNotifData[ i ].notifId );
		}
	}
	/// <summary>
	/// Converts reserved event and colosseum IDs into ReserveNotifData entries. IDs whose schedule
	/// cannot be found are skipped but kept. IDs whose event is closed, or whose colosseum is past,
	/// are removed after the loop, and the trimmed list is stored.
	/// </summary>
	public static void SetEventBookingNotification( DateTime nowTime )
	{
		string message = "{0}が開催されています！";
		List<int> removeList = new List<int>();
		var eventIdList = eventBookingNotification;
		for ( int i = 0, icnt = eventIdList.Count; i < icnt; i++ )
		{
			var data = EventScheduleData.GetDataById( eventIdList[ i ] );
			if ( data == null ) continue;
			if ( data.isClosed )
			{
				removeList.Add( eventIdList [ i ] );
				continue;
			}
			reserveNotifData.Add( new ReserveNotifData( string.Format( message, data.questData.name ), data.startAt, eventIdList[ i ], ReserveType.Event ) );
		}
		// Removal happens after the loop, so the indices used while iterating stay valid.
		for ( int i = 0, icnt = removeList.Count; i < icnt; i++ )
		{
			eventIdList.Remove( removeList [ i ] );
		}
		eventBookingNotification = eventIdList;
		
		message = "コロシアムが開催されています！";
		removeList = new List<int>();
		var coliseumIdList = coliseumBookingNotification;
		for ( int i = 0, icnt = coliseumIdList.Count; i < icnt; i++ )
		{
			var data = ColiseumScheduleData.GetDataById( coliseumIdList[ i ] );
			if ( data == null ) continue;
			if ( data.isPast )
			{
				removeList.Add( coliseumIdList[ i ] );
				continue;
			}
			reserveNotifData.Add( new ReserveNotifData( message, data.startAt, coliseumIdList[ i ], ReserveType.Colloseum ) );
		}
		for ( int i = 0, icnt = removeList.Count; i < icnt; i++ )
		{
			coliseumIdList.Remove( removeList [ i ] );
		}
		coliseumBookingNotification = coliseumIdList;

	}
	/// <summary>
	/// Turns hero reservations into pushes. For each reserved quest ID it looks for an event in the
	/// next-two-days schedule with that questId and uses the first match; quest IDs without such an
	/// event are logged and skipped. The push takes the event's start time and id.
	/// </summary>
	public static void SetDropHeroNotification( DateTime nowTime )
	{
		//オペ・絆覚醒情報を探す
		DebugScreen.LogWarning( "LocalNotificationHelper SetDropHeroNotification" );
		string message = "{0} {1}素材 {2}イベント開催中!!!";
		List<EventScheduleData> eventList = EventScheduleData.GetDataListNextTwoDaysSchedule();
		List<HeroReserveNotifData> notifications = new List<HeroReserveNotifData>();
		notifications.AddRange( kakuseiCachedHeroReserveNotification );
		notifications.AddRange( opeCachedHeroReserveNotification );
		for ( int i = 0; i < notifications.Count; i++ )
		{
			for ( int j = 0; j < notifications[ i ].questsList.Count; j++ )
			{
				List<int> questIds = notifications[ i ].questsList[ j ].questIds;
				for ( int k = 0; k < questIds.Count; k++ )
				{
					var data = eventList.Find( ( aData ) => aData.questId == questIds[ k ] );
					if ( data == null )
					{
						DebugScreen.Log( string.Format( "{0}通知に登録されない覚醒予約 questId : {1}", notifications[ i ].type.ToString(), questIds[ k ] ) );
						continue;
					}
					var questData = QuestData.GetDataById( questIds[ k ] );

					switch ( notifications[ i ].type )
					{
					case ReserveType.Kakusei:
						// For awakening entries, id_1 is a kizuna evolution id and id_2 the player
						// hero id; overLimit picks the limit-break label and the GenkaiToppa type.
						var kizunaData = KizunaEvolutionData.GetDataById( int.Parse( notifications[ i ].id_1 ) );
						string heroName = kizunaData.baseHeroData.name;
						string heroType = kizunaData.overLimit ? "限界突破" : "絆覚醒";
						long reservedPlayerHeroId = long.Parse( notifications[ i ].id_2 );
						var reservedType = kizunaData.overLimit ? ReserveType.GenkaiToppa : ReserveType.Kakusei;
						reserveNotifData.Add( new ReserveNotifData( string.Format( message, heroName, heroType, questData.name ), data.startAt, data.id, reservedType, heroName, reservedPlayerHeroId ) );
						break;
					case ReserveType.Ope:
						// For ope entries, id_1 is an equipment id and no player hero id is
						// attached.
						var ope = EquipmentData.GetDataById( int.Parse( notifications[ i ].id_1 ) );
						string opeName = ope.name;
						reserveNotifData.Add( new ReserveNotifData( string.Format( message, opeName, "オペ", questData.name ), data.startAt, data.id, ReserveType.Ope, opeName ) );
						break;

					// Stored hero lists are loaded only as Kakusei or Ope, so these cases add
					// nothing.
					case ReserveType.Event:
					case ReserveType.Colloseum:
					default:
						break;
					}
				}
			}
		}
	}
	#endregion
	
	/// <summary>
	/// Full rebuild of local pushes, where order matters. Cancelling first clears previous pushes
	/// and the stamina id. SetBookingNotification must run before the alarm loops because they read
	/// reserveNotifData to skip IDs already scheduled as reservations.
	/// </summary>
	public static void ResetAllLocalPushNotification()
	{
		CancelAllLocalNotifications();
		currentNotificationCount = 0;
		var nowTime = DateTimeUtil.Now;
		var settingsManager = SettingsManager.instance;
		//DailyCampaignPushプッシュのセット
		SetDailyCampaignPush( nowTime );
		//DropHero系 覚醒・オペの予約時間に来たらプッシュ
		SetBookingNotification( nowTime );

		#region アラーム表示

		//イベント情報のセット
		var eventScheduleList = EventScheduleData.GetDataList();
		// An event 3 days away (259200 s) is scheduled, while one 5 days away (432000 s) or
		// already started is not. Only categories mapped to an enabled LocalNotificationType are
		// scheduled.
		for ( int i = 0; i < eventScheduleList.Count; i++ )
		{
			//既に取得されているアラートなら設定しない
			if ( reserveNotifData.Exists( ( aNotif ) => !aNotif.isColiseum && aNotif.notifId == eventScheduleList[ i ].id ) )
			{
				continue;
			}

			var span = eventScheduleList[ i ].startAt - nowTime;
			var publishAtSeconds = ( int )span.TotalSeconds;
			//通知はJSTで4日以内のスケジュール
			if ( publishAtSeconds > 0 && publishAtSeconds < FourDaysSeconds )
			{
				QuestData questData = eventScheduleList[ i ].questData;
				LocalNotificationType localNotificationType = questData.categoryEnum.GetLocalNotificationType();
				
				//	設定ONの時だけ
				if ( localNotificationType == LocalNotificationType.None || !settingsManager.GetLocalnotificationEnable( localNotificationType ) ) continue;

				string message = string.Format( "{0}が開催されています！", questData.name );
				ScheduleNotification( publishAtSeconds, applicationTitle, message, string.Empty, eventScheduleList[ i ].id );
				currentNotificationCount++;
			}
		}

		//コロシアム
		if ( settingsManager.GetLocalnotificationEnable( LocalNotificationType.Colosseum ) )
		{
			// Colosseum alarms use the same 4-day window and skip IDs already present as colosseum
			// reservations; the whole block depends on the single colosseum setting.
			var coliseumScheduleList = ColiseumScheduleData.GetDataList();
			for ( int i = 0; i < coliseumScheduleList.Count; i++ )
			{
				//既に取得されているアラートなら設定しない
				if ( reserveNotifData.Exists( ( aNotif ) => aNotif.isColiseum && aNotif.notifId == coliseumScheduleList[ i ].id ) )
				{
					continue;
				}

				var span = coliseumScheduleList[ i ].startAt - nowTime;
				var publishAtSeconds = ( int )span.TotalSeconds;
				//通知はJSTで4日以内のスケジュール
				if ( publishAtSeconds > 0 && publishAtSeconds < FourDaysSeconds )
				{
					string message = "コロシアムが開催されています！";
					ScheduleNotification( publishAtSeconds, applicationTitle, message, string.Empty, coliseumScheduleList[ i ].id );
					currentNotificationCount++;
				}
			}
		}
		#endregion
		
		#region スタミナの回復時間のアラート

		ResetStaminaLocalPushNotification();
		#endregion
	}
	
	/// <summary>
	/// Id returned by the last stamina push, kept in PlayerPrefs so it survives restarts; 0 means
	/// none is recorded.
	/// </summary>
	private static int staminaNotificationId
	{
		get
		{
			return PlayerPrefsX.GetInt( PlayerPrefsKeyStaminaNotificationId, 0 );
		}
		set
		{
			PlayerPrefsX.SetIntAndSave( PlayerPrefsKeyStaminaNotificationId, value );
		}
	}

	/// <summary>
	/// Replaces the stamina-full alert. It discards the previous alert by its stored id and clears
	/// the id. It then schedules a new alert for the time until stamina is full, provided stamina
	/// is not full, local notifications are enabled and that time is positive. The stored id is the
	/// value ScheduleNotification returns.
	/// </summary>
	public static void ResetStaminaLocalPushNotification()
	{
		DebugScreen.Log( "ResetStaminaLocalPushNotification -in-" );
		//スタミナの回復予約アラートがあったら、一度破棄。無くなっているかもしれないが。
		if ( staminaNotificationId != 0 )
		{
			if ( Config.isDebug )
			{
				reservedPushDict.Remove( staminaNotificationId );
			}
			DebugScreen.Log( "DiscardScheduledNotification -in-" );
			var result = LocalNotificationManager.DiscardScheduledNotification( staminaNotificationId );
			DebugScreen.Log( "result=" + result );
		}
		staminaNotificationId = 0;

		//スタミナ満タンならスケジュールしない
		PlayerNormalData playerNormalData = PlayerDataManager.instance.playerData;
		DebugScreen.Log( "playerNormalData.isStaminaFull=" + playerNormalData.isStaminaFull );
		if ( !playerNormalData.isStaminaFull && SettingsManager.instance.localNotificationEnable )
		{
			int seconds = ( int )playerNormalData.toStaminaFullTimeFromNow.TotalSeconds;
			DebugScreen.Log( "seconds=" + seconds );
			if ( 0 < seconds )
			{
				//1はスタミナの回復アラート用
				int notifyId = 1;
				DebugScreen.Log( "notifyId=" + notifyId );
				staminaNotificationId = ScheduleNotification( seconds, applicationTitle, "スタミナが全回復しましたよ！", string.Empty, notifyId );
				currentNotificationCount++;
			}
		}
	}
	
	/// <summary>
	/// Stores the given list itself; SetDailyCampaignPush reads it on each reset.
	/// </summary>
	public static void SetDailyCampaignPushList( List<DailyCampaignPushNotificationData> list )
	{
		dailyCampaignPushList = list;
	}

	/// <summary>
	/// Drops reserved event and colosseum IDs whose schedule data is missing or flagged isNull,
	/// storing each filtered list.
	/// </summary>
	public static void RefreshEventBookingList()
	{
		var list = eventBookingNotification;
		List<int> tmpList = new List<int>();
		for ( int i = 0; i < list.Count; i++ )
		{
			var data = EventScheduleData.GetDataById( list[ i ] );
			if ( data != null && !data.isNull ) tmpList.Add( list[ i ] );
		}
		eventBookingNotification = tmpList;
		tmpList.Clear();

		list = coliseumBookingNotification;
		for ( int i = 0; i < list.Count; i++ )
		{
			var data = ColiseumScheduleData.GetDataById( list[ i ] );
			if ( data != null && !data.isNull ) tmpList.Add( list[ i ] );
		}
		coliseumBookingNotification = tmpList;
	}

	/// <summary>
	/// Removes kizuna awakening reservations whose player hero id is in removeIds, comparing ids as
	/// strings against id_2; for example, removeIds [345] removes the entry with id_2 "345". Ope
	/// reservations are untouched. The filtered list is stored through the setter, and pushes are
	/// rebuilt only when something was removed, which cancels the stale reservation pushes.
	/// </summary>
	public static void RemoveKizunaBookingByPlayerHeroIds( long[] removeIds )
	{
		var bookingIds = new List<string>();
		for ( int i = 0; i < removeIds.Length; i++ )
		{
			bookingIds.Add( removeIds[ i ].ToString() );
		}

		var list = kakuseiCachedHeroReserveNotification;
		bool removed = false;
		var newList = new List<HeroReserveNotifData>();
		for ( int i = 0; i < list.Count; i++ )
		{
			if ( !bookingIds.Contains( list[ i ].id_2 ) )
				newList.Add( list[ i ] );
			else
				removed = true;
		}
		kakuseiCachedHeroReserveNotification = newList;

		if ( removed ) ResetAllLocalPushNotification();
	}

	/// <summary>
	/// New list with awakening entries first, then ope entries; it holds references to the cached
	/// objects.
	/// </summary>
	public static List<HeroReserveNotifData> allHeroNotifData
	{
		get
		{
			var result = new List<HeroReserveNotifData>();
			result.AddRange( kakuseiCachedHeroReserveNotification );
			result.AddRange( opeCachedHeroReserveNotification );
			return result;
		}
	}

	#region debug
	//デバッグ情報で、今予約されてるプッシュ情報を
	private static Dictionary<int, string> reservedPushDict = new Dictionary<int, string>();

	/// <summary>
	/// Debug text listing the stamina id, the reported maximum and each push recorded in
	/// reservedPushDict, which is filled only while Config.isDebug is set.
	/// </summary>
	public static string GetDumpedText()
	{
		System.Text.StringBuilder result = new System.Text.StringBuilder();
		result.Append( "staminaNotificationId=" + staminaNotificationId + "\n" );
		result.Append( "maxNotification : " + MaxNotificationCount + "\n" );
		result.Append( "reservedPushDict count : " + reservedPushDict.Count + "\n" );
		reservedPushDict.ForEach( ( aPair ) => result.Append( " notifyId=" + aPair.Key + ":\n" + aPair.Value ) );
		return result.ToString();
	}
	#endregion
}
