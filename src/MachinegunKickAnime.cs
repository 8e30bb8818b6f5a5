/// <summary>
/// Exposes a base transform and names its sprite "Present" followed by a number, so 3 gives
/// "Present3"; if no sprite is assigned, ChangeSprite does nothing.
/// </summary>
public class MachinegunKickAnime : UnityEngine.MonoBehaviour {
    private const string SpriteNamePrefix = "Present{0}";

    [UnityEngine.SerializeField]
    private UISprite UiSprite;
    [UnityEngine.SerializeField]
    private UnityEngine.Transform _BaseTransform;

    public UnityEngine.Transform BaseTransform { get { return _BaseTransform; } }

    public void ChangeSprite(int _number) {
        if(UiSprite != null) {
            UiSprite.spriteName = string.Format(SpriteNamePrefix, _number);
        }
    }

}
