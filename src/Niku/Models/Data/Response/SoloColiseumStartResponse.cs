/*
 * Serializable response type with nothing beyond an empty constructor.
 */
namespace Niku.Models.Data.Response
{
    [System.Serializable]
    public class SoloColiseumStartResponse : SoloColiseumStartResponseGenerated
    {
        public SoloColiseumStartResponse ()
        {
        }
    }
}
