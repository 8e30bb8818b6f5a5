/*
 * Stretches a beam sprite from an attacker toward a target every frame. Update moves alpha 0.2 per
 * frame toward shown or hidden. Once both statuses are set, it places the effect at the attacker's
 * edge, rotates it toward the target and scales its length to the gap. The two back-light widgets
 * get reciprocal scales to offset the parent's stretch.
 */
using UnityEngine;

public class OriginalMagnetPowerEffect : MonoBehaviour
{
    //エフェクト
    [SerializeField] private UISprite magnetPowerSprite;
    [SerializeField] private UIWidget backLightWidgetA;
    [SerializeField] private UIWidget backLightWidgetB;

    //プレイ情報
    private ChrStatus atkStatus;
    private ChrStatus shtStatus;
    private bool isVisible;
    [SerializeField] private float scaleY = 1.5f;

    public void SetChrStatuses (ChrStatus atkStatus, ChrStatus shtStatus)
    {
        this.atkStatus = atkStatus;
        this.shtStatus = shtStatus;
    }

    public void Awake ()
    {
        alpha = 0f;
    }

    float alpha
    {
        get
        {
            return magnetPowerSprite.alpha;
        }
        set
        {
            magnetPowerSprite.alpha = value;
            backLightWidgetA.alpha = value;
            backLightWidgetB.alpha = value;
        }
    }

    public void Show ()
    {
        isVisible = true;
    }

    public void Hide ()
    {
        isVisible = false;
    }

    public void Update ()
    {
        //可視判定
        if (isVisible)
        {
            // The fade steps per frame, not per second, so a full fade always takes five frames.
            alpha = Mathf.Min (1f, alpha + 0.2f);
        }
        else
        {
            alpha = Mathf.Max (0f, alpha - 0.2f);
        }

        // Until SetChrStatuses supplies both statuses, only the alpha fade runs.
        if (atkStatus != null && shtStatus != null)
        {
            //可視処理
            Vector3 atkPos = atkStatus.nowpos + atkStatus.chrBall.G_TransChara.localPosition;
            Vector3 shtPos = shtStatus.nowpos + shtStatus.chrBall.G_TransChara.localPosition;
            Vector3 dir = shtPos - atkPos;
            Vector3 offset = dir.normalized * atkStatus.sizeH;
            this.transform.localPosition = atkPos + offset;
            this.transform.localRotation = Quaternion.Euler (0f, 0f, (dir).ToVector2 ().GetAngle ());
            float scaleX = (dir - offset).magnitude /
                           magnetPowerSprite.localSize.y * 1f;
            // Keeping the scale above zero stops the 1 / actualScaleX below from dividing by zero
            // when the two positions meet.
            float actualScaleX = Mathf.Max (scaleX, 0.00001f);
            this.transform.localScale = new Vector3 (actualScaleX, scaleY, 1);

            backLightWidgetA.transform.localScale = new Vector3 (1f / scaleY, 1f / actualScaleX, 1);
            backLightWidgetB.transform.localScale = new Vector3 (1f / scaleY, 1f / actualScaleX, 1);
        }
    }
}
