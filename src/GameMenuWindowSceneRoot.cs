/*
 * Menu window that shows the BGM and SE settings on two switches. Init copies the saved values
 * into the switches and wires them to mute or unmute sound at once. Either button writes the
 * switches back to the settings and then closes, using that button's callback as the close action.
 */
using UnityEngine;
using System;
using Beltelio;

/// <summary>
/// デフォルトメニュー用のウィンドウシーン.
/// ボタンのイベントを、親シーンが持つ配列でコントロールするため、
/// 親シーンが無しになる、テンプレゲームのプロトタイプを作る用のテストシーンとしても使用している
/// </summary>
public class GameMenuWindowSceneRoot : WindowSceneRoot 
{
	[SerializeField] private Switch bgmSwitch;
	[SerializeField] private Switch seSwitch;
	
	// ボタンのコールバック
	public Action _onButton1Clicked = null;
	public Action _onButton2Clicked = null;
	
	public void LoadSoundSetting()
	{
		bgmSwitch.SetIsOn(SettingsManager.instance.bgmEnable);
		seSwitch.SetIsOn(SettingsManager.instance.seEnable);
	}

	public void SaveSoundSetting()
	{
		SettingsManager.instance.bgmEnable = bgmSwitch.isOn;
		SettingsManager.instance.seEnable = seSwitch.isOn;
	}

	public override void InitAsync(Action onComplete)
	{
		base.InitAsync(onComplete);

		this.LoadSoundSetting();

		this.bgmSwitch.onValueChanged = this.OnChangeBgmSwitch;
		this.seSwitch.onValueChanged = this.OnChangeSeSwitch;

		SettingsManager.instance.FireSettingChanged();
	}

	private void OnChangeBgmSwitch(Switch sw)
	{
		// A switch that is on means the sound plays, so mute is set to its inverse.
		Singleton<SoundManagerUI>.Instance.isBGMMute = !sw.isOn;
	}

	private void OnChangeSeSwitch(Switch sw)
	{
		Singleton<SoundManagerUI>.Instance.isSEMute = !sw.isOn;
	}

	public void OnButton1Click()
	{
		this.SaveSoundSetting();

		// This is set before Close, so the base window runs this callback either at close or after
		// pop-down, depending on isDelayButtonEvent.
		this.onCloseAction = _onButton1Clicked;
		Close();
	}

	public void OnButton2Click()
	{
		this.SaveSoundSetting();

		this.onCloseAction = _onButton2Clicked;
		Close();
	}
}
