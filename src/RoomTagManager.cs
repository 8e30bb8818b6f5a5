/// <summary>
/// Persists the room tag choices for normal play and for the coliseum as four PlayerPrefsX values,
/// with each setter saving immediately.
/// </summary>
public class RoomTagManager
{
    public static RoomTagManager instance{ get { return SingletonContainer.GetInstance<RoomTagManager>(); } }

    public string roomTagId {
        get {
            // Returns an empty string when no tag id has been stored.
            return PlayerPrefsX.GetString ("niku_room_tag_id", string.Empty);
        }
        set {
            PlayerPrefsX.SetStringAndSave ("niku_room_tag_id", value);
        }
    }

    public bool useRoomTag {
        get {
            // No default is passed, so an unset flag takes whatever default PlayerPrefsX.GetBool
            // uses.
            return PlayerPrefsX.GetBool ("niku_use_room_tag");
        }
        set {
            PlayerPrefsX.SetBoolAndSave ("niku_use_room_tag", value);
        }
    }

    public string coliseumRoomTagId {
        get {
            return PlayerPrefsX.GetString ("niku_coliseum_room_tag_id", string.Empty);
        }
        set {
            PlayerPrefsX.SetStringAndSave ("niku_coliseum_room_tag_id", value);
        }
    }

    public bool coliseumUseRoomTag {
        get {
            return PlayerPrefsX.GetBool ("niku_coliseum_use_room_tag");
        }
        set {
            PlayerPrefsX.SetBoolAndSave ("niku_coliseum_use_room_tag", value);
        }
    }
}
