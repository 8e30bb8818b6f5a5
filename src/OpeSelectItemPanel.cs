/*
 * A selectable equipment item panel: SetPanelData shows the item and records its slot index, and
 * SetSelected keeps the highlight object's active state equal to isSelected.
 */
using Niku.Models.Data;
using UnityEngine;

public class OpeSelectItemPanel : Beltelio.Scene.BaseScript
{
    [SerializeField] private OpeEquipmentPanel equipmentPanel;

    [SerializeField] private GameObject highLight;

    public bool isSelected;

    public EquipmentItemData equipmentItemData;

    /// <summary>
    /// Stays -1 until SetPanelData assigns an index.
    /// </summary>
    public int slotNumber = -1;

    public void SetPanelData(EquipmentItemData equipmentItemData, int index)
    {
        this.equipmentItemData = equipmentItemData;
        slotNumber = index;
        equipmentPanel.SetPanelData(equipmentItemData);
    }

    public void SetSelected(bool isSelected)
    {
        this.isSelected = isSelected;
        highLight.SetActive(this.isSelected);
    }
}
