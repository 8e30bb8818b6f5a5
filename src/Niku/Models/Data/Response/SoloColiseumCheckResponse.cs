/*
 * Serializable response type that adds only an empty constructor.
 */
namespace Niku.Models.Data.Response
{
    [System.Serializable]
    public class SoloColiseumCheckResponse : SoloColiseumCheckResponseGenerated
    {
        public SoloColiseumCheckResponse ()
        {
        }
    }
}
