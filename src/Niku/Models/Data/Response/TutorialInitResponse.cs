/*
 * Response type whose constructor creates the player object and empty round and kizuna lists, so
 * they are never null on a new instance.
 */
namespace Niku.Models.Data.Response
{
    [System.Serializable]
    public class TutorialInitResponse : TutorialInitResponseGenerated
    {
        public TutorialInitResponse ()
        {
            player = new PlayerNormalData ();
            rounds = new System.Collections.Generic.List<RoundData> ();
            kizuna = new System.Collections.Generic.List<DropKizunaData> ();
        }
    }
}
