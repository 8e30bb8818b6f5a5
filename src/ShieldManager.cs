using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///  Manager that controls everything about shield lock
/// </summary>
public class ShieldManager : Beltelio.Singleton<ShieldManager>
{
	#region Member

	[SerializeField]
	private ShieldPanel whitePageShield;

	[SerializeField]
	private ShieldPanel blackPageShield;

	[SerializeField]
	private ShieldPanel windowBackShield;

	[SerializeField]
	private ShieldPanel whiteSuperShield;

	[SerializeField]
	private ShieldPanel blackSuperShield;

	[SerializeField]
	private ShieldPanel clearSuperShield;

	[SerializeField]
	private BoxSpotlightShield greyOutBoxSpotLightShield;

	[SerializeField]
	private BoxSpotlightShield clearBoxSpotLightShield;

	/// <summary>
	/// The reference of shield panel list. DO NOT USE this directory but USE `shieldPanelList` forever
	/// </summary>
	private List<BaseShield> _shieldPanelList;

	/// <summary>
	/// The reference of shield panel list exclude window back. DO NOT USE this directory but USE `shieldPanelListExcludeWindowBack` forever
	/// </summary>
	private List<BaseShield> _shieldPanelListExcludeWindowBack;

	#endregion Member

	#region Property
	static SceneManager sceneManager {
		get {
			return Beltelio.Singleton<SceneManager>.Instance;
		}
	}

	private List<BaseShield> shieldPanelList {
		get {
			// Built lazily on first access, because the serialized fields are only filled after
			// deserialization.
			if (_shieldPanelList == null) {
				_shieldPanelList = new List<BaseShield> {
					whitePageShield,
					blackPageShield,
					windowBackShield,
					whiteSuperShield,
					blackSuperShield,
					clearSuperShield
				};
			}
			return _shieldPanelList;
		}
	}

	/// <summary>
	/// get list exclude window back
	/// </summary>
	/// <value>The shield panel list exclude window back.</value>
	private List<BaseShield> shieldPanelListExcludeWindowBack {
		get {
			if (_shieldPanelListExcludeWindowBack == null) {
				_shieldPanelListExcludeWindowBack = new List<BaseShield>(shieldPanelList);
				// A copy with window back removed, so window back can be ignored when checking
				// whether other shields are up.
				_shieldPanelListExcludeWindowBack.Remove(windowBackShield);
			}
			return _shieldPanelListExcludeWindowBack;
		}
	}
	#endregion Property

	#region Method
	public override void Init()
	{
		// add ShowClearSuperShield/HideClearSuperShield methods to sceneLoading related event
		sceneManager.onStartLoading += ShowClearSuperShield;
		sceneManager.onFinishLoading += HideClearSuperShield;
	}

	public void OnDestroy()
	{
		// The SceneManager singleton may already be gone during teardown.
		if (sceneManager != null)
		{
			sceneManager.onStartLoading -= ShowClearSuperShield;
			sceneManager.onFinishLoading -= HideClearSuperShield;
		}
	}

	/// <summary>
	/// Gets the is enable any shield.
	/// </summary>
	/// <value><c>true</c> if this instance is enable any shield; otherwise, <c>false</c>.</value>
	public bool isEnableAnyShield
	{
		get {
			// Uses activeInHierarchy, so a shield under an inactive parent counts as closed.
			bool isOpen = shieldPanelList.Exists( aShield => (aShield.gameObject.activeInHierarchy == true));
			return isOpen;
		}
	}

	/// <summary>
	/// Gets the is enable any shield. exclude window back shield.
	/// </summary>
	/// <value><c>true</c> if any shield except the window back shield is enabled; otherwise, <c>false</c>.</value>
	public bool isEnableAnyShieldExcludeWindowBack
	{
		get
		{
			BaseShield enableShieldPanel = shieldPanelListExcludeWindowBack.Find(aShield => (aShield.gameObject.activeInHierarchy == true));
			bool isOpen = enableShieldPanel != null;
			return isOpen;
		}
	}

	/// <summary>
	/// Only Window Back Show/ or not
	/// </summary>
	/// <value><c>true</c> if this instance is enable window back shield; otherwise, <c>false</c>.</value>
	public bool isEnableWindowBackShield
	{
		get {
			return windowBackShield.gameObject.activeInHierarchy;
		}
	}

	public void ShowWhitePageShield(System.Action onComplete = null)
	{
		whitePageShield.Show(onComplete);
	}

	public void HideWhitePageShield(System.Action onComplete = null)
	{
		whitePageShield.Hide(onComplete);
	}

	public void ShowBlackPageShield(System.Action onComplete = null)
	{
		blackPageShield.Show(onComplete);
	} 

	public void HideBlackPageShield(System.Action onComplete = null)
	{
		blackPageShield.Hide(onComplete);
	}

	public void ShowWindowBackShield(System.Action onComplete = null)
	{
		windowBackShield.Show(onComplete);
	}

	public void HideWindowBackShield(System.Action onComplete = null)
	{
		windowBackShield.Hide(onComplete);
	}

	public void ShowWhiteSuperShield(System.Action onComplete = null)
	{
		whiteSuperShield.Show(onComplete);
	}

	public void HideWhiteSuperShield(System.Action onComplete = null)
	{
		whiteSuperShield.Hide(onComplete);
	}

	public void ShowBlackSuperShield(System.Action onComplete = null)
	{
		blackSuperShield.Show(onComplete);
	}

	public void HideBlackSuperShield(System.Action onComplete = null)
	{
		blackSuperShield.Hide(onComplete);
	}

	public void ShowClearSuperShield(System.Action onComplete)
	{
		clearSuperShield.Show(onComplete);
	}

	public void ShowClearSuperShield()
	{
		ShowClearSuperShield(null);
	}

	public void HideClearSuperShield(System.Action onComplete)
	{
		clearSuperShield.Hide(onComplete);
	}

	public void HideClearSuperShield()
	{
		HideClearSuperShield(null);
	}

	/// <summary>
	/// Show the grey out box spot-shield focusing on the target widget. For showing about the User Terminal window, Settings window, etc
	/// </summary>
	/// <param name="onComplete">On complete.</param>
	public void ShowGreyOutBoxSpotShield(System.Action onComplete = null, GameObject spotlightTarget = null, float padding = 0.05f)
	{
		// Without a target nothing is shown, so no Hide should be paired with that call.
		if (spotlightTarget != null)
		{
			// Assigning TargetWidget and then Padding each re-anchors the shields; the target must
			// be set first or the padding anchors the old target.
			greyOutBoxSpotLightShield.TargetWidget = spotlightTarget;
			greyOutBoxSpotLightShield.Padding = padding;
			greyOutBoxSpotLightShield.Show(onComplete);
		}
	}

	/// <summary>
	/// Hide the grey out box spot-shield focusing on the target widget.
	/// </summary>
	/// <param name="onComplete">On complete.</param>
	public void HideGreyOutBoxSpotShield(System.Action onComplete = null)
	{
		greyOutBoxSpotLightShield.Hide(onComplete);
	}

	/// <summary>
	/// Show the clear box spot-shield focusing on the target widget. Now using this for showing about the cropped selector window, battle result Box, etc
	/// </summary>
	/// <param name="onComplete">On complete.</param>
	public void ShowClearBoxSpotShield(System.Action onComplete = null, GameObject spotlightTarget = null, float padding = 0f)
	{
		if (spotlightTarget != null)
		{
			clearBoxSpotLightShield.TargetWidget = spotlightTarget;
			clearBoxSpotLightShield.Padding = padding;
			clearBoxSpotLightShield.Show(onComplete);
		}
	}

	/// <summary>
	/// Hide the clear box spot-shield focusing on the target widget.
	/// </summary>
	/// <param name="onComplete">On complete.</param>
	public void HideClearBoxSpotShield(System.Action onComplete = null)
	{
		clearBoxSpotLightShield.Hide(onComplete);
	}
	#endregion Method
}
