/*
 * Slider window that sets Time.timeScale between 0 and maxSpeed in 0.25 steps. A TimescaleLocker
 * keeps the chosen value applied. Each call to Close, including the one in reset, invokes the
 * callback given to Open.
 */
using UnityEngine;

public class SandboxTimescaleWindowScene : WindowSceneRoot
{
	public delegate void Callback();

	[SerializeField]
	UILabel timescaleLabel;
	[SerializeField]
	UISlider timeSlider;
	[SerializeField]
	UIButton resetTimescaleButton;
	public float timescale;
	GameObject _timeLock;

	Callback callback;
	[SerializeField]
	private float maxSpeed = 2.0f;
	public override void InitWithParam (object param)
	{
		callback = param as Callback;
		timeSlider.value = Time.timeScale / maxSpeed;
		timescaleLabel.text = Time.timeScale.ToString("F2") + "x";
		EventDelegate.Add(timeSlider.onChange, this.UpdateDisplay);
		EventDelegate.Add(resetTimescaleButton.onClick, this.ResetTimescale);
	}
	
	public static void Open(Callback callback)
	{
		Beltelio.Singleton<SceneManager>.Instance.AddScene<SandboxTimescaleWindowScene>(null, callback);
	}
	
	public void UpdateDisplay()
	{
		if (timescaleLabel != null)
		{
			timescale = timeSlider.value * maxSpeed;
			// Rounds down to a multiple of 0.25: slider 0.6 with maxSpeed 2 gives 1.2, minus 0.2
			// is 1.0, and the slider snaps back to 0.5.
			timescale -= timescale%0.25f;
			timescaleLabel.text = timescale.ToString("F2") + "x";
			timeSlider.value = timescale / maxSpeed;

			if (Time.timeScale != timescale)
			{
				Time.timeScale = timescale;
				// The locker is made once, on the first change to a speed other than 1.
				if (_timeLock == null && timescale != 1f)
				{
					_timeLock = new GameObject ();
					_timeLock.AddComponent<TimescaleLocker> ().Init (this);
				}
			}
		}
	}

	public void ResetTimescale()
	{
		if (_timeLock != null)
		{
			Destroy (_timeLock);
		}
		timescale = 1f;
		Time.timeScale = timescale;
		timeSlider.value = timescale / maxSpeed;
		timescaleLabel.text = timescale.ToString("F2") + "x";
		Close();
	}

	public void OnCloseButton()
	{
		Close();
	}

	public override void Close()
	{
		base.Close();
		// Called without a null check, so Open needs a non-null callback.
		callback();
	}

	public override void OnDestroy ()
	{
		Destroy (_timeLock);
		// Destroying the window puts time back to normal speed.
		Time.timeScale = 1f;
		base.OnDestroy ();
	}
}
