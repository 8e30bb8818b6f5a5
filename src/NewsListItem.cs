/*
 * Renders one expandable news entry: a title header, an optional banner, a summary label joining
 * all descriptions, and per-description full labels and images that fold into an accordion. SetUp
 * stores the item data and calls UpdateDisplay. UpdateDisplay fills the labels, starts image
 * downloads, aligns [center] and [right] blocks by padding lines with spaces, and registers the
 * item with its NewsListContainer by index. Image download completions and toggle animations each
 * ask the container to reposition its table. listHeight tracks this row's height for the
 * container's offset sums.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class NewsListItem : ListItemBase
{
	private enum TextAdjustments
	{
		NONE,
		CENTER,
		RIGHT
	}

	private const string SpriteNameTitleBg1 = "bg_newsTtl01";

	private const string SpriteNameTitleBg2 = "bg_newsTtl02";

	private const string CENTER_TAG_OPEN = "[center]";

	private const string CENTER_TAG_CLOSE = "[/center]";

	private const string RIGHT_TAG_OPEN = "[right]";

	private const string RIGHT_TAG_CLOSE = "[/right]";

	[SerializeField]
	private UIWidget contentWidget;

	[SerializeField]
	private UIWidget headerWidget;

	[SerializeField]
	private UISprite bgSprite;

	[SerializeField]
	private UILabel titleLable;

	[SerializeField]
	private UILabel updateAtLable;

	[SerializeField]
	private UILabel contentsSummaryLable;

	[SerializeField]
	private UIToggle openCloseToggle;

	[SerializeField]
	private UISprite newSprite;

	[SerializeField]
	private UILabel tempLabel;

	[SerializeField]
	private UIAnchor bannerAnchor;

	[SerializeField]
	private GameObject accordionWidget;

	[SerializeField]
	private UITexture bannerTexture;

	[SerializeField]
	private List<UILabel> contentsFullLable;

	[SerializeField]
	private List<UITexture> contentsFullImage;

	private int index;

	private UIPanel listPanel;

	private NewsListContainer newsListContainer;

	private Niku.Models.Data.NewsData newsData = new Niku.Models.Data.NewsData();

	/// <summary>
	/// Built fresh on every access. Index 0 is the summary label and the full labels follow in
	/// order, so full label n sits at n + 1.
	/// </summary>
	private List<UILabel> contentsLableList
	{
		get
		{
			List<UILabel> list = new List<UILabel>();
			list.Add(this.contentsSummaryLable);
			list.AddRange(this.contentsFullLable);
			return list;
		}
	}

	/// <summary>
	/// Header plus banner plus full label heights, minus the full labels while collapsed.
	/// NewsListContainer.GetAdjustHeight reads it.
	/// </summary>
	public float listHeight
	{
		get;
		private set;
	}

	public bool isToggleOpen
	{
		get;
		private set;
	}

	public override void SetUp(ListItemParam listItemParam)
	{
		base.SetUp(listItemParam);
		// The container must be a NewsListContainer, because UpdateDisplay registers this item
		// with it.
		this.newsListContainer = (this.listContainer as NewsListContainer);
		this.newsData = (Niku.Models.Data.NewsData)listItemParam.itemValue;
		this.index = listItemParam.index;
		// Content starts transparent, and UpdateDisplay fades it to opaque over half a second.
		this.contentWidget.alpha = 0f;
		this.UpdateDisplay();
		this.listPanel = base.listContainer.gameObject.GetComponent<UIPanel>();
	}

	private void UpdateDisplay()
	{
		HOTween.To(this.contentWidget, 0.5f, "alpha", 1f);
		// Even indices get the first title background and odd ones the second, so rows alternate.
		this.bgSprite.spriteName = ((this.index % 2 != 0) ? "bg_newsTtl02" : "bg_newsTtl01");
		this.bgSprite.MakePixelPerfect();
		this.titleLable.text = this.newsData.title;
		this.updateAtLable.text = this.newsData.startAt + "更新";
		if (this.newsData.hasImage)
		{
			this.bannerTexture.SetUrlTexture(this.newsData.imageName, true, delegate
			{
				// The download callback can fire after this object is destroyed; Unity's null
				// check skips the reposition in that case.
				if (this != null)
				{
					this.Reposition();
				}
			});
		}
		List<string> list = new List<string>();
		list.Add(this.newsData.description1);
		list.Add(this.newsData.description2);
		list.Add(this.newsData.description3);
		list.Add(this.newsData.description4);
		List<string> imageUrls = new List<string>();
		imageUrls.Add(this.newsData.imageUrl1);
		imageUrls.Add(this.newsData.imageUrl2);
		imageUrls.Add(this.newsData.imageUrl3);
		StringBuilder stringBuilder = new StringBuilder();
		for (int i = 0; i < list.Count; i++)
		{
			if (!string.IsNullOrEmpty(list[i]))
			{
				// Link tags are restyled before alignment. Each adjusted text replaces its list
				// entry, so the full labels below get the same text.
				list[i] = this.TextAdjusting(list[i].GetUILabelURLTagReplacedText("[u][ffcc00]", "[-][/u]"));
				stringBuilder.Append(list[i]);
			}
		}
		// The summary joins the non-empty descriptions with no separator between them.
		this.contentsLableList[0].text = stringBuilder.ToString();
		for (int j = 0; j < list.Count; j++)
		{
			// Needs at least four full labels and three full images. Empty descriptions get zero
			// vertical scale so they take no height.
			this.contentsLableList[j + 1].text = list[j];
			if (string.IsNullOrEmpty(list[j]))
			{
				this.contentsLableList[j + 1].transform.localScale = new Vector3(1f, 0f, 1f);
			}
		}
		for (int k = 0; k < imageUrls.Count; k++)
		{
			if (!string.IsNullOrEmpty(imageUrls[k]))
			{
				this.contentsFullImage[k].SetUrlTexture(imageUrls[k], true, delegate
				{
					if (this != null)
					{
						this.Reposition();
					}
				});
			}
		}
		this.newSprite.gameObject.SetActive(this.newsData.isNew);
		this.Reposition();
		// Registering here lets the container sum this row's height. The toggle then starts in the
		// open state stored in the news data.
		this.SetListHeight();
		this.newsListContainer.SetItem(this.index, this);
		this.isToggleOpen = this.newsData.isOpen;
		this.openCloseToggle.value = this.isToggleOpen;
	}

	private int GetStringWidthSize(string message)
	{
		// Measures text by putting it into a spare label and reading that label's width, so
		// results depend on its font and settings.
		this.tempLabel.text = message;
		return this.tempLabel.width;
	}

	private NewsListItem.TextAdjustments ContainsTag(string tempDescription)
	{
		NewsListItem.TextAdjustments result = NewsListItem.TextAdjustments.NONE;
		NewsListItem.TextAdjustments[] array = new NewsListItem.TextAdjustments[]
		{
			NewsListItem.TextAdjustments.CENTER,
			NewsListItem.TextAdjustments.RIGHT
		};
		string[] tagTexts = new string[]
		{
			"[center]",
			"[right]"
		};
		// Starting at the text length lets any found tag win, and the earliest one is kept. For
		// "a[right]b[center]c", right at 1 beats center at 9, so RIGHT is returned.
		int firstTagIndex = tempDescription.Length;
		for (int i = 0; i < tagTexts.Length; i++)
		{
			if (tempDescription.Contains(tagTexts[i]) && firstTagIndex > tempDescription.IndexOf(tagTexts[i]))
			{
				result = array[i];
				firstTagIndex = tempDescription.IndexOf(tagTexts[i]);
			}
		}
		return result;
	}

	private string TextAdjusting(string fixedDescriptionString)
	{
		StringBuilder stringBuilder = new StringBuilder();
		string text = fixedDescriptionString;
		string tagBody = string.Empty;
		// Lines are fitted to the first full label's width. Padding is counted in spaces, whose
		// width is measured from one space, minus one.
		float lineWidth = (float)this.contentsFullLable[0].width;
		int padUnit = this.GetStringWidthSize(" ") - 1;
		NewsListItem.TextAdjustments textAdjustments = this.ContainsTag(text);
		string openTag = string.Empty;
		string value = string.Empty;
		while (textAdjustments != NewsListItem.TextAdjustments.NONE)
		{
			if (textAdjustments == NewsListItem.TextAdjustments.CENTER)
			{
				openTag = "[center]";
				value = "[/center]";
			}
			else if (textAdjustments == NewsListItem.TextAdjustments.RIGHT)
			{
				openTag = "[right]";
				value = "[/right]";
			}
			// Text before the tag is copied unchanged; the tags themselves are dropped from the
			// output.
			stringBuilder.Append(text.Substring(0, text.IndexOf(openTag)));
			tagBody = text.Substring(text.IndexOf(openTag) + openTag.Length);
			if (tagBody.Contains(value))
			{
				text = tagBody.Substring(tagBody.IndexOf(value) + value.Length);
				tagBody = tagBody.Substring(0, tagBody.IndexOf(value));
			}
			else
			{
				// Without a closing tag, all the remaining text is aligned and nothing follows it.
				text = string.Empty;
			}
			List<string> list = new List<string>();
			list.AddRange(tagBody.Split(Environment.NewLine.ToCharArray()));
			StringBuilder stringBuilder2 = new StringBuilder();
			bool hasPrevLine = false;
			foreach (string current in list)
			{
				string line = current;
				int stringWidthSize = this.GetStringWidthSize(line);
				if (lineWidth - (float)stringWidthSize < 0f)
				{
					// An overlong line is broken only once. The tail kept is the shortest suffix
					// at least as wide as the overflow past a whole line width. With width 400 and
					// a 520-wide line, the suffix must reach 120, and the prefix goes out unpadded
					// before a line break.
					int val = stringWidthSize % Mathf.CeilToInt(lineWidth);
					int i = 0;
					while (this.GetStringWidthSize(line.Substring(line.Length - i)) < val)
					{
						i++;
					}
					stringBuilder2.Append(line.Substring(0, line.Length - i) + "\n");
					line = line.Substring(line.Length - i);
				}
				// Centered lines are padded by half the free width and right-aligned ones by all
				// of it. With width 400, a 100-wide line and a padUnit of 5, centering gives 150 /
				// 5 = 30 leading spaces.
				float padWidth = 0f;
				if (textAdjustments == NewsListItem.TextAdjustments.CENTER)
				{
					padWidth = (lineWidth - (float)this.GetStringWidthSize(line)) / 2f;
				}
				else if (textAdjustments == NewsListItem.TextAdjustments.RIGHT)
				{
					padWidth = lineWidth - (float)this.GetStringWidthSize(line);
				}
				int totalWidth = Mathf.FloorToInt(padWidth / (float)padUnit) + line.Length;
				// Every line after the first in the block is preceded by a newline, which joins
				// the block back together.
				line = (hasPrevLine ? "\n" : string.Empty) + line.PadLeft(totalWidth);
				hasPrevLine = true;
				stringBuilder2.Append(line);
			}
			// The next tag is searched for only in the text after the closing tag. Whatever
			// remains after the loop is appended as it is.
			textAdjustments = this.ContainsTag(text);
			stringBuilder.Append(stringBuilder2);
		}
		stringBuilder.Append(text);
		return stringBuilder.ToString();
	}

	private void Reposition()
	{
		// A coroutine can only start on an active object, so an inactive or destroyed item skips
		// repositioning.
		if (!(base.gameObject == null) && base.gameObject.activeInHierarchy)
		{
			base.StartCoroutine(this.RepositionExec());
		}
	}

	private IEnumerator RepositionExec()
	{
		// Waits one frame before laying out, so size changes made to labels and textures this
		// frame are included.
		yield return null;
		if (this.newsListContainer != null)
		{
			this.newsListContainer.TableReposition();
			this.newsListContainer.ResetTarminatePosition();
			this.newsListContainer.ResetPosition();
			UIScrollView scrollView = this.newsListContainer.scrollView;
			// When the content no longer needs vertical scrolling, the scrollbar is reset to 0 and
			// the view is resynced.
			if (!scrollView.shouldMoveVertically)
			{
				scrollView.verticalScrollBar.value = 0f;
				scrollView.UpdateScrollbars();
				scrollView.UpdatePosition();
			}
		}
		yield break;
	}

	/// <summary>
	/// The loop sums the full labels' heights; the content height is subtracted when
	/// collapsed.
	/// </summary>
	private void SetListHeight()
	{
		float contentsFullHeight = 0f;
		this.contentsFullLable.ForEach(delegate(UILabel aData)
		{
			contentsFullHeight += (float)aData.height;
		});
		// For example, a header of 80, a banner of 120 and full labels totalling 200 give 400 when
		// open and 200 when collapsed.
		this.listHeight = (float)this.headerWidget.height + (float)this.bannerTexture.height + contentsFullHeight;
		if (!this.openCloseToggle.value)
		{
			this.listHeight -= contentsFullHeight;
		}
	}

	public void OnChangeOpenCloseValue()
	{
		bool value = this.openCloseToggle.value;
		Vector3 a = this.newsListContainer.gameObject.transform.localPosition;
		this.SetListHeight();
		if (value)
		{
			// Opening the entry marks the news as shown, then re-reads isNew for the new-item
			// sprite.
			NewNewsManager.instance.SetShown(this.newsData.id);
			this.newSprite.gameObject.SetActive(this.newsData.isNew);
		}
		// Collapsing flattens the accordion vertically; expanding restores its full scale.
		Vector3 targetScale = (!value) ? new Vector3(1f, 0f, 1f) : Vector3.one;
		if (this.accordionWidget.transform.localScale != targetScale)
		{
			// Tweens already running on these targets are killed first, so rapid toggling does not
			// leave two tweens fighting.
			HOTween.Kill(this.accordionWidget.transform);
			HOTween.Kill(this.accordionWidget);
			HOTween.Kill(this.contentsSummaryLable);
			// The table is repositioned on every tween update and again on completion, so rows
			// below follow the accordion as it animates.
			HOTween.To(this.accordionWidget.transform, 0.3f, new TweenParms().Prop("localScale", targetScale).OnUpdate(new TweenDelegate.TweenCallback(delegate()
			{
				this.newsListContainer.TableReposition();
			})).OnComplete(new TweenDelegate.TweenCallback(delegate()
			{
				this.newsListContainer.TableReposition();
			})));
			// The summary fades in as the entry collapses and fades out as it expands, with a
			// matching ease.
			float alpha = (!value) ? 1f : 0f;
			EaseType ease = (!value) ? EaseType.EaseInCirc : EaseType.EaseOutCirc;
			HOTween.To(this.contentsSummaryLable, 0.2f, new TweenParms().Prop("alpha", alpha, false).Ease(ease));
		}
	}

	public void OnClickLabel()
	{
		// Flips the toggle, then runs the same handler used for toggle changes.
		this.openCloseToggle.value = !this.openCloseToggle.value;
		this.OnChangeOpenCloseValue();
	}
}
