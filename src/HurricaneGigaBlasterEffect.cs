/*
 * Records the character's position and rotation angle each frame into newest-first histories. Each
 * zanzouObjList entry is placed at an older sample relative to the current one and rotated by the
 * angle change plus the move direction. SetChrStatus copies the character's head sprite onto every
 * headSpriteList entry and hides the zanzouObjList objects. Until SetChrStatus is called, nothing
 * is recorded.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

/// <summary>
/// Gachin2014シーズン 禁断の極楽鳥 各種エフェクト
/// </summary>
public class HurricaneGigaBlasterEffect : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> zanzouObjList;

    [SerializeField]
    private List<UISprite> headSpriteList;

    private ChrStatus chrStatus;

    private List<Vector3> positionList = new List<Vector3>();
    private List<float> angleList = new List<float>();

    public void SetChrStatus(ChrStatus chrStatus)
    {
        this.chrStatus = chrStatus;
        headSpriteList.ForEach(aSprite => {
            aSprite.atlas = chrStatus.chrBall.headSprite.atlas;
            aSprite.spriteName = chrStatus.chrBall.headSprite.spriteName;
            aSprite.MakePixelPerfect();
        });

        SetZanzouVisivility(false);
    }

    public void SetZanzouVisivility(bool isShow)
    {
        zanzouObjList.ForEach(aZanZouObj => {
            aZanZouObj.SetActive(isShow);
        });
    }

    public void Update()
    {
        if (chrStatus != null)
        {
            // Inserting at index 0 keeps the newest sample first, so index n is the sample from n
            // frames ago.
            positionList.Insert(0, chrStatus.nowpos);
            float curAngle = chrStatus.chrBall.G_TransChara.localRotation.eulerAngles.z;
            angleList.Insert(0, curAngle);
        }

        for (int i = 0; i < zanzouObjList.Count; i++)
        {
            // 残像の表示と位置を決める
            int currentIndex = (i + 1) * 3;
            bool isDisp = (positionList.Count > currentIndex);

            zanzouObjList[i].SetActive(isDisp);
            if (isDisp)
            {
                // Offset is the history difference scaled by 1/(0.392*chrScale); for example,
                // chrScale 1 and a 39.2-unit difference give 100 local units.
                zanzouObjList[i].transform.localPosition = (positionList[currentIndex] - positionList[0]) * (1.0f / (0.392f * this.chrStatus.chrScale));

                float moveAngleOffset = (float)chrStatus.getMoveDir() + 90.0f;
                float deltaAngle = (angleList[currentIndex] - angleList[0]);

                zanzouObjList[i].transform.localRotation = Quaternion.Euler(0, 0, deltaAngle + moveAngleOffset);
            }
        }

        // Trims both histories together so they stay the same length, capped at three samples per
        // zanzouObjList entry.
        while (positionList.Count > zanzouObjList.Count * 3)
        {
            positionList.RemoveAt(positionList.Count - 1);
            angleList.RemoveAt(angleList.Count - 1);
        }
    }
}
