using System;
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

[RequireComponent(typeof(UIPanel))]
public class BaseShield : MonoBehaviour {

	//progress : Animation Duration
	protected const float Duration = 0.2f;

	#region Member

	[SerializeField]
	protected int showingCount;

	[SerializeField]
	protected UIPanel panel;

	[SerializeField]
	protected GameObject loadingSmall;

	[SerializeField]
	protected GameObject loadingLarge;

	[SerializeField]
	protected GameObject announcementGameObject;

	[SerializeField]
	protected UILabel announcementLabel;

	protected ShieldLoadingType currentLoadingType = ShieldLoadingType.Short;

	#endregion Member

	#region Properties
	public virtual float alpha {
		get {
			return panel.alpha;
		}
		set {
			panel.alpha = value;
		}
	}

	public virtual bool isShowingLoadingSmall {
		get {
			if (loadingSmall != null) {
				return loadingSmall.activeSelf;
			}
			return false;
		}
		private set {
			if (loadingSmall != null) {
				loadingSmall.SetActive(value);
			}
		}
	}

	public virtual bool isShowingLoadingLarge {
		get {
			if (loadingLarge != null) {
				return loadingLarge.activeSelf;
			}
			return false;
		}
		private set {
			if (loadingLarge != null) {
				loadingLarge.SetActive(value);
			}
		}
	}

	public virtual bool isShowingAnnouncement {
		get {
			if (announcementGameObject != null) {
				return announcementGameObject.activeSelf;
			}
			return false;
		}
		private set {
			if (announcementGameObject != null && announcementLabel != null) {
				if (value == true) {
					StartCoroutine(ShowMessage());
				} else {
					// Stops every coroutine on this shield, ShowMessage among them.
					StopAllCoroutines();
					announcementGameObject.SetActive(false);
				}
			}
		}
	}
	#endregion Properties

	#region Method
	IEnumerator ShowMessage() {
		string message = string.Empty;
		// Polls every 0.1 s until message data loads and yields a non-empty tip; it keeps polling
		// while the data stays empty.
		while (string.IsNullOrEmpty(message)) {
			message = GetAnnouncement();
			if (!string.IsNullOrEmpty(message)) {
				announcementLabel.text = message;
				announcementGameObject.SetActive(true);
			}
			yield return new WaitForSeconds(0.1f);
		}
	}

	string GetAnnouncement() {
		int weight = 0;
		var localizedLoadingMessages = Niku.Models.Data.LoadingMessageData.messagesData;
		if (localizedLoadingMessages == null) {
			return string.Empty;
		}
		foreach (var info in localizedLoadingMessages ) {
			weight += info.weight;
		}
		// Weighted pick: Random.Range with ints excludes the upper bound. With weights 3 and 2
		// (sum 5), choice is 1..5, so 1..3 picks the first and 4..5 picks the second.
		int choice = UnityEngine.Random.Range(1, weight + 1);
		foreach (var info in localizedLoadingMessages ) {
			choice -= info.weight;
			if (choice <= 0) {
				return info.description;
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Show shield with animation
	/// </summary>
	/// <param name="onComplete"> callback when show animation finish </param>
	/// <param name="loadingType"> show loading indicator on the right side when shield is being used </param>
	public virtual void Show(System.Action onComplete = null, ShieldLoadingType loadingType = ShieldLoadingType.Short) {
		// Shows nest by count: only the first Show fades in; later calls just run onComplete at
		// once, so every Show needs one matching Hide.
		showingCount++;

		if (showingCount == 1) {
			// Completes any fade-out still in flight before the shield is shown, so its caller's
			// callback still runs and the fade can't deactivate the shield afterwards.
			HOTween.Complete(this);
			gameObject.SetActive(true);
			currentLoadingType = loadingType;
			ShowLoading(loadingType, true);
			// The fade ignores time scale, so it still finishes while the game is paused.
			HOTween.To(this, Duration, new TweenParms().Prop("alpha", 1.0f).UpdateType(UpdateType.TimeScaleIndependentUpdate).OnComplete(() => { onComplete.Call(); }));
		} else {
			// A nested Show can upgrade Short to Long but never downgrade, so the largest
			// indicator asked for stays up.
			if (currentLoadingType == ShieldLoadingType.Short && loadingType == ShieldLoadingType.Long) {
				ShowLoading(loadingType, true);
			}
			onComplete.Call();
		}
	}

	/// <summary>
	/// Hide shield with animation.
	/// </summary>
	/// <param name="onComplete"> callback when hide animation finish </param>
	/// <param name="loadingType"> show loading indicator on the right side when shield is being used </param>
	public virtual void Hide(System.Action onComplete = null, ShieldLoadingType loadingType = ShieldLoadingType.Short) {
		showingCount--;

		// More Hides than Shows clamp the count back to zero and still run onComplete, so callers
		// never wait forever.
		if (showingCount < 0) {
			showingCount = 0;
			onComplete.Call();
		} else if (showingCount == 0) {
			// Completes a fade-in still in flight, so the Show caller's callback still runs.
			HOTween.Complete(this);
			HOTween.To (this, Duration, new TweenParms ().Prop ("alpha", 0.0f).UpdateType(UpdateType.TimeScaleIndependentUpdate).OnComplete(() => {
				// Deactivation waits for the fade-out to end; a Show arriving mid-fade completes
				// this tween first and then activates the shield again.
				gameObject.SetActive(false);
				currentLoadingType = loadingType;
				onComplete.Call(); 
			}));
		} else {
			onComplete.Call();
		}
	}

	/// <summary>
	/// Long shows the large indicator plus a rotating tip; Short shows the small one and stops any
	/// tip coroutine.
	/// </summary>
	protected void ShowLoading(ShieldLoadingType loadingType, bool isShow) {
		switch (loadingType) {
		case ShieldLoadingType.Long:
			isShowingLoadingLarge = isShow;
			isShowingLoadingSmall = !isShow;
			isShowingAnnouncement = true;
			break;
		case ShieldLoadingType.Short:
			isShowingLoadingLarge = !isShow;
			isShowingLoadingSmall = isShow;
			isShowingAnnouncement = false;
			break;
		}
	}

	protected void HideAllLoading() {
		isShowingLoadingLarge = false;
		isShowingLoadingSmall = false;
	}
	#endregion Method
}
