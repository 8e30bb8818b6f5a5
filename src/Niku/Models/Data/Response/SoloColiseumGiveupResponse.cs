/*
 * Serializable response class that adds only an empty constructor.
 */
namespace Niku.Models.Data.Response
{
    [System.Serializable]
    public class SoloColiseumGiveupResponse : SoloColiseumGiveupResponseGenerated
    {
        public SoloColiseumGiveupResponse ()
        {
        }
    }
}
