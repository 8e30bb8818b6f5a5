/*
 * A simple result window that shows the obtained material's icon and a message with how many units
 * were gained. Open packs the material, the count and the optional close callback and delay flag
 * into SceneParams and adds the scene. InitWithParam then fills in the icon and the message, and
 * the OK button just closes the window.
 */
using System;
using Beltelio;
using Niku.Models.Data;
using UnityEngine;

public class MaterialEvolutionResultWindowScene : WindowSceneRoot
{
	[SerializeField]
	private MaterialIcon materialIcon;
	[SerializeField]
	private UILabel messageLabel;

	private class SceneParams : WindowSceneRoot.SceneParamsBase
	{
		public MaterialData materialData;
		public int exchangeCount;
	}

	private SceneParams sceneParams{ get{ return (SceneParams)_sceneParamsBase; } set{ _sceneParamsBase = value; } }

	//==================================================
	
	public static bool existsActive
	{
		get{ return sceneManager.IsActive<MaterialEvolutionResultWindowScene>(); }
	}
	
	//==================================================
	//Init
	
	public override void InitWithParam (object sceneParams)
	{
		this.sceneParams = (SceneParams)sceneParams;
		
		this.materialIcon.SetMaterialData(this.sceneParams.materialData);
		// The count is wrapped in a color tag of the UI label markup so that it is drawn
		// highlighted.
		this.messageLabel.text = string.Format("{0}を\n[EDBF2DFF]{1}[-]個獲得しました！", this.sceneParams.materialData.name, this.sceneParams.exchangeCount);
	}
	
	public static void Open(MaterialData materialData, int exchangeCount, Action onCloseComplete = null, bool isDelayButtonEvent = false)
	{
		var sceneParams = new SceneParams();
		sceneParams.materialData = materialData;
		sceneParams.exchangeCount = exchangeCount;
		// onCloseComplete is passed through to the base window's params. It can be null, which is
		// the default.
		sceneParams.onCloseComplete = onCloseComplete;
		sceneParams.isDelayButtonEvent = isDelayButtonEvent;
		
		sceneManager.AddScene<MaterialEvolutionResultWindowScene>(null, sceneParams);
	}
	
	//==================================================
	//Event
	
	public void OnClickOkButton()
	{
		Close();
	}
}
