/*
 * Shows one slot in the limit-break animation as either a material icon or a hero icon. Each
 * setter enables its own child, disables the other one, then fills it with the given data.
 */
using UnityEngine;
using Niku.Models.Data;

public class LimitBreakMaterialIcon : MonoBehaviour
{
    [SerializeField] private MaterialIcon materialIcon;
    [SerializeField] private HeroIcon heroIcon;

    public void SetMaterialIcon(MaterialData materialData)
    {
        heroIcon.gameObject.SetActive(false);
        materialIcon.gameObject.SetActive(true);
        materialIcon.SetMaterialData(materialData);
    }

    public void SetHeroIcon(HeroData heroData)
    {
        heroIcon.gameObject.SetActive(true);
        materialIcon.gameObject.SetActive(false);
        heroIcon.SetHeroData(heroData);
        heroIcon.SetEquipmentIconActive(false);
    }
}
