using System.Collections;
using Beltelio;
using Niku.Models.Data;
using UnityEngine;

/// <summary>
/// The small (SD) figure of a hero of the current deck, standing on MyPage; an empty deck slot hides it.
/// </summary>
public class MyPageSdCharacterPanel : MonoBehaviour
{
    private const string StaySpriteName = "stay_head";

    [SerializeField]
    private UISprite sdCharacterSprite;

    public IEnumerator SetPlayerHeroDataCo(PlayerHeroData playerHeroData)
    {
        bool hasHero = playerHeroData != null && !playerHeroData.isNull;
        gameObject.SetActive(hasHero);
        if (!hasHero) { yield break; }

        yield return StartCoroutine(Singleton<AssetBundleManager>.Instance.GetSdCharacterAtlasCo(playerHeroData.heroData.sdCharacterId, atlas =>
        {
            sdCharacterSprite.atlas = atlas;
            sdCharacterSprite.spriteName = StaySpriteName;
        }));
    }
}
