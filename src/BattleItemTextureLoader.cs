/*
 * Each time the object is enabled, fetches its required UITexture and has it load the icon
 * textures for the battle item type chosen in the inspector.
 */
using Beltelio.Scene;
using UnityEngine;

[RequireComponent(typeof(UITexture))]
public class BattleItemTextureLoader : BaseScript
{
    [SerializeField]
    private BattleItemType battleItemType;

    private UITexture uiTexture
    {
        get { return gameObject.SafeGetComponent<UITexture>(); }
    }

    public override void OnEnable()
    {
        base.OnEnable();
        uiTexture.SetBattleItemIconTextures(battleItemType);
    }
}
