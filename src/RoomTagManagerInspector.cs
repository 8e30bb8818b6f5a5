/*
 * Shows the room tag settings in a data inspector, formatting each of the four values as a labeled
 * entry.
 */
using System.Text;

public class RoomTagManagerInspector : NikuDataInspector {

    private RoomTagManager roomTagManager{ get { return RoomTagManager.instance; } }

    public override string title{ get { return "RoomTagManager"; } }

    public override string configText
    {
        get{
            StringBuilder sb = new StringBuilder();

            // Format2 comes from the base inspector and receives a label and a value. Each line
            // reads the live stored value through RoomTagManager.
            sb.Append(string.Format(Format2, "roomTagId", roomTagManager.roomTagId));
            sb.Append(string.Format(Format2, "useRoomTag", roomTagManager.useRoomTag));
            sb.Append(string.Format(Format2, "coliseumRoomTagId", roomTagManager.coliseumRoomTagId));
            sb.Append(string.Format(Format2, "coliseumUseRoomTag", roomTagManager.coliseumUseRoomTag));

            return sb.ToString();
        }
    }
}
