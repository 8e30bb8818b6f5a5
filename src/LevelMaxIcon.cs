/*
 * Base class for MAX badges. Subclasses supply four sprite names, and the component shows either
 * the normal max pair or the status-max pair depending on isStatusMax. The display refreshes on
 * enable and whenever isStatusMax is set. Sprite references left unassigned are looked up in Awake
 * by child name.
 */
using System.Collections.Generic;
using System.Linq;
using Beltelio.Scene;
using UnityEngine;

public abstract class LevelMaxIcon : BaseScript
{
	[SerializeField]
	private UISprite maxSprite;

	[SerializeField]
	private UISprite flashSprite;

	private bool _isStatusMax;

	protected abstract string maxImageSpriteName { get; }

	protected abstract string maxFlashSpriteName { get; }

	protected abstract string statusMaxImageSpriteName { get; }

	protected abstract string statusMaxFlashSpriteName { get; }

	public bool isStatusMax
	{
		get
		{
			return _isStatusMax;
		}
		set
		{
			_isStatusMax = value;
			UpdateDisplay();
		}
	}

	public override void Awake()
	{
		base.Awake();
		List<UISprite> list = gameObject.GetComponentsInChildren<UISprite>().ToList();
		if (maxSprite == null)
		{
			// Matches children whose names contain ".Max " or ".MaxBase ". The trailing space
			// stops ".Max " from also matching a ".MaxBase " child.
			maxSprite = list.Find((UISprite aSprite) => aSprite.name.Contains(".Max "));
		}
		if (flashSprite == null)
		{
			flashSprite = list.Find((UISprite aSprite) => aSprite.name.Contains(".MaxBase "));
		}
	}

	public override void OnEnable()
	{
		base.OnEnable();
		UpdateDisplay();
	}

	private void UpdateDisplay()
	{
		if (maxSprite != null)
		{
			maxSprite.spriteName = (isStatusMax ? statusMaxImageSpriteName : maxImageSpriteName);
			maxSprite.MakePixelPerfect();
		}
		if (flashSprite != null)
		{
			flashSprite.spriteName = (isStatusMax ? statusMaxFlashSpriteName : maxFlashSpriteName);
			flashSprite.color = (isStatusMax ? Color.yellow : Color.white);
			flashSprite.MakePixelPerfect();
		}
	}
}
