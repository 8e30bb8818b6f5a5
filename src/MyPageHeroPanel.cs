using System.Collections;
using Beltelio;
using Niku.Models.Data;
using UnityEngine;

/// <summary>
/// A hero of the current deck on MyPage, shown by the hero's full picture; an empty deck slot hides it.
/// </summary>
public class MyPageHeroPanel : MonoBehaviour
{
    [SerializeField]
    private UITexture heroTexture;

    public IEnumerator SetPlayerHeroDataCo(PlayerHeroData playerHeroData)
    {
        bool hasHero = playerHeroData != null && !playerHeroData.isNull;
        gameObject.SetActive(hasHero);
        if (!hasHero) { yield break; }

        yield return StartCoroutine(Singleton<AssetBundleManager>.Instance.GetHeroFullTextureCo(playerHeroData.heroId, texture =>
        {
            heroTexture.mainTexture = texture;
        }));
    }
}
