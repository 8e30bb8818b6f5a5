/*
 * Builds one page per material of an operation section in a paged container, gives each page's
 * OpeMaterialPanel its material and click callback, and then opens on a starting material.
 * Material numbers are 1-based while page indices are 0-based. The page-change callback is
 * registered before the pages are generated.
 */
using Niku.Models.Data;
using UnityEngine;

public class OpeConfirmMaterialController : Beltelio.Scene.BaseScript
{
    [SerializeField] private PageContainer pageContainer;
    [SerializeField] private SpringPanel springPanel;

    const int panelWidth = 700;

    private int totalPage;
    /// <summary>
    /// True while the SpringPanel component is enabled, which is what callers check to ignore input
    /// mid-swipe.
    /// </summary>
    public bool isSpringing
    {
        get { return springPanel.enabled; }
    }
    public int currentMaterialIndex
    {
        get { return pageContainer.currentPageIndex; }
    }

    public void SetPanelData(OperationSectionData operationSectionData, System.Action<int, int> onChangeMaterialNumber, System.Action<EquipmentMaterialData, PlayerHeroData> onClickMaterialIcon, int lastMaterialNumber = 0)
    {
        SetOnStartChangePage(onChangeMaterialNumber);

        totalPage = operationSectionData.materialList.Count;

        pageContainer.GeneratePage(totalPage);

        for (int i = 0; i < totalPage; i++)
        {
            GameObject pageObj = pageContainer.pageList[i];
            var materialPanel = pageObj.GetComponent<OpeMaterialPanel>();
            materialPanel.SetPanelData(operationSectionData.materialList[i], onClickMaterialIcon);
        }

        // A positive lastMaterialNumber wins. The default 0 falls back to the section's own
        // initial material number.
        int initialMaterialNumber = lastMaterialNumber > 0 ? lastMaterialNumber : operationSectionData.GetInitialMaterialNumber();

        SetCurrentPage(initialMaterialNumber);
    }

    private void SetOnStartChangePage(System.Action<int, int> onChangeMaterialNumber)
    {
        // Removing before adding keeps the same delegate from being subscribed twice when
        // SetPanelData is called again.
        pageContainer.onChangePage -= onChangeMaterialNumber;
        pageContainer.onChangePage += onChangeMaterialNumber;
    }

    private void SetCurrentPage(int materialNumber)
    {
        // Material number 3 becomes page index 2. The page is then set from a coroutine rather
        // than directly, with false passed to SetCurrentPage.
        int index = materialNumber - 1;
        StartCoroutine(WaitForEndOfFrameAndCall(() => pageContainer.SetCurrentPage(index, false), 1));
    }
}
