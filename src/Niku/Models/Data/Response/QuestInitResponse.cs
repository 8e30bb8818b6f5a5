/*
 * Response type whose constructor creates the player object and empty round and kizuna lists, so a
 * new instance never exposes them as null.
 */
namespace Niku.Models.Data.Response
{
    [System.Serializable]
    public class QuestInitResponse : QuestInitResponseGenerated
    {
        public QuestInitResponse ()
        {
            player = new PlayerNormalData ();
            rounds = new System.Collections.Generic.List<RoundData> ();
            kizuna = new System.Collections.Generic.List<DropKizunaData> ();
        }
    }
}
