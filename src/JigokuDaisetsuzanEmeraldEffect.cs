/// <summary>
/// Switches an emerald between its intact and shattered looks: OnEnable resets it to the intact
/// sprite with full alpha and no particles, Crash shows the shattered widget and the particles, and
/// Hide fades both alphas from 1 to 0 over 0.5 in a coroutine.
/// </summary>
public class JigokuDaisetsuzanEmeraldEffect : UnityEngine.MonoBehaviour {
    [UnityEngine.SerializeField] private UISprite emeraldSprite;
    [UnityEngine.SerializeField] private UIWidget emeraldClashedWidget;
    [UnityEngine.SerializeField] private UnityEngine.ParticleSystem particle;

    public void OnEnable() {
        emeraldSprite.alpha = 1f;
        emeraldSprite.gameObject.SetActive(true);
        emeraldClashedWidget.gameObject.SetActive(false);
        emeraldClashedWidget.alpha = 1f;
        particle.gameObject.SetActive(false);
    }

    public void Crash() {
        emeraldSprite.gameObject.SetActive(false);
        emeraldClashedWidget.gameObject.SetActive(true);
        particle.gameObject.SetActive(true);
    }

    public void Hide() {
        StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
            emeraldSprite.alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.Linear);
            emeraldClashedWidget.alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.Linear);
        }, .5f));
    }
}
