/*
 * Builds a panel's grid of PanelItem children and its background. SetPanelContainer destroys the
 * old items, loads the background asynchronously, adds one item per mission of the panel, and
 * repositions the grid a frame later. When all challenges are cleared, the grid is hidden and the
 * all-clear prefab and overlay are shown instead.
 */
using System.Collections;
using System.Collections.Generic;
using Niku.Models.Data;
using UnityEngine;

public class PanelItemContainer : MonoBehaviour
{
	[SerializeField] protected UITexture PanelBackground;
    [SerializeField] private UITexture PanelAllClearOverlay;
	[SerializeField] protected UIGrid PanelGrid;
	[SerializeField] protected GameObject PanelItemPrefab;
    [SerializeField] private GameObject AllClearPrefab;
    [SerializeField] private GameObject Marker;

	protected List<PanelItem> listPanels;
    private bool markerPlaced = false;
    private PanelItem pItem;

    protected virtual void SetPanelBackground(int panelID)
	{
		if (PanelBackground != null)
		{
            // The texture arrives in a callback, so the overlay's state is settled only when it
            // loads, and the overlay reuses the background texture.
            Beltelio.Singleton<AssetBundleManager>.Instance.GetPanelChalengeTextures(PanelMissionHelper.GetBackgroundSpriteNameByID(panelID), panelID, (_tex) =>
            {
                PanelBackground.mainTexture = _tex;
                if (PanelMissionHelper.isAllChallangeCleared)
                {
                    PanelAllClearOverlay.gameObject.SetActive(true);
                    PanelAllClearOverlay.mainTexture = _tex;
                }
                else
                {
                    PanelAllClearOverlay.gameObject.SetActive(false);
                }
                
                PanelBackground.MakePixelPerfect();
            });
        }
	}

	public void SetPanelContainer(int panelID)
	{
        Clear();

        bool isFinished = PanelMissionHelper.isAllChallangeCleared;

        AllClearPrefab.SetActive(isFinished);

        SetPanelBackground(panelID);

        PanelMissionData.GetMissionsByPanelID(panelID).ForEach(data =>{Add(data);});
        
        // Destroy in Clear takes effect only at the end of the frame. Repositioning a frame later
        // therefore lays out just the new items.
        StartCoroutine(Reposition());

        // Reset after the adds, so the next call's items start with no marker.
        markerPlaced = false;

        PanelGrid.gameObject.SetActive(!isFinished);
	}

    protected IEnumerator Reposition()
    {
        yield return null;
        if(PanelGrid != null)
        {
            PanelGrid.Reposition();
        }
    }
	
	public void Add(PanelMissionData data)
	{
        if (listPanels == null)
        {
            listPanels = new List<PanelItem>();
        }

		PanelItem item = NGUITools.AddChild(PanelGrid.gameObject, PanelItemPrefab.gameObject).GetComponent<PanelItem>();
		item.SetPanelData(data);
        // Only on panel 1: the first uncleared item, in add order, gets the marker child and the
        // flashing label.
        if (PanelMissionHelper.savedShownPanelID == 1 && !item.IsCleared && !markerPlaced)
        {
            NGUITools.AddChild(item.gameObject, Marker.gameObject);
            item.FlashingMissionLabel.gameObject.SetActive(true);
            markerPlaced = true;
            pItem = item;
        }
        listPanels.Add(item);
	}
	
	public void Clear()
	{
		if (listPanels != null)
		{
			foreach (PanelItem panel in listPanels)
			{
				// Destroyed Unity objects compare equal to null, so items already removed are
				// skipped.
				if (panel != null)
				{
					Destroy(panel.gameObject);
				}
			}
			listPanels.Clear();
		}
	}
}
