/*
 * Serializable response type adding nothing but an empty constructor.
 */
namespace Niku.Models.Data.Response
{
    [System.Serializable]
    public class RoomPublishResponse : RoomPublishResponseGenerated
    {
        public RoomPublishResponse ()
        {
        }
    }
}
