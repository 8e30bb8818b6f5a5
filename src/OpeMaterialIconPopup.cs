/*
 * Icon variant for the confirm window: a long press closes the window before opening hero detail,
 * and taps do nothing.
 */
using UnityEngine;

public class OpeMaterialIconPopup : OpeMaterialIcon {
	[SerializeField] private OperationItemConfirmWindowScene operationItemConfirmWindowScene;

	public override void OnLongPressHeroIcon() {
		operationItemConfirmWindowScene.OnShowDetailPage(base.OnLongPressHeroIcon);
	}

	public override void OnClickHeroIcon() {
	}
}
