/*
 * Shows one medal in a list. SetUp casts the item value to MedalData, stores it and loads that
 * medal's icon into iconTexture. The color property reads and writes that texture's tint directly,
 * and PlayShiningEffect turns on the shine object when one is assigned.
 */
using UnityEngine;
using Niku;
using Niku.Common;
using Niku.Service;
using Niku.Models.Data;

public class EarnedMedalIcon : ListItemBase
{
    [SerializeField]
    private UITexture iconTexture;
    [SerializeField]
    private GameObject shiningEffect;

    public UIWidget widget { get; private set; }
    public Color color
    {
        get
        {
            return iconTexture.color;
        }
        set
        {
            iconTexture.color = value;
        }
    }
    public MedalData medalData { get; private set; }
    
    public override void Awake()
    {
        base.Awake();
        widget = GetComponent<UIWidget>();
    }

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);
        // itemValue must hold a MedalData; a value of any other type makes this cast throw an
        // InvalidCastException.
        SetMedalData((MedalData)listItemParam.itemValue);
    }

    private void SetMedalData(MedalData medalData)
    {
        this.medalData = medalData;
        iconTexture.SetMedalIconTextures(this.medalData.id, true);
    }

    public void PlayShiningEffect()
    {
        if (shiningEffect != null)
        {
            shiningEffect.gameObject.SetActive(true);
        }
    }
}
