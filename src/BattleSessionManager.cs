/*
 * Keeps at most one multiplayer session and calls its Service on every second FixedUpdate. The
 * session reference is dropped when a new one is set, when the scene manager starts changing to
 * the launch group scene, and when this component is destroyed. Awake publishes the component
 * through the static instance.
 */
using UnityEngine;

public class BattleSessionManager : MonoBehaviour
{
	public static BattleSessionManager instance { get; private set; }
	public MultiplayerSession currentSession { get; private set; }

	bool doUpdate;
	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		Beltelio.Singleton<SceneManager>.Instance.onStartChangeGroupScene += OnGroupSceneChanged;
	}

	void OnGroupSceneChanged(System.Type groupSceneType)
	{
		if (groupSceneType == typeof(LaunchGroupScene))
		{
			DestroySession();
		}
	}

	void FixedUpdate()
	{
		// The flag flips on each call, so Service runs on alternate physics steps. At a 0.02 s
		// fixed step that is 25 times a second.
		doUpdate = !doUpdate;
		if (currentSession != null && doUpdate)
		{
			currentSession.Service();
		}
	}

	void OnDestroy()
	{
		instance = null;
		DestroySession();

		// The handler is removed only while the scene manager singleton still reports an instance.
		if (Beltelio.Singleton<SceneManager>.Instance != null)
		{
			Beltelio.Singleton<SceneManager>.Instance.onStartChangeGroupScene -= OnGroupSceneChanged;
		}
	}

	public void SetSession(MultiplayerSession session)
	{
		// DestroySession only clears the reference. The old session receives no call before being
		// replaced.
		DestroySession();
		currentSession = session;
	}

	public void DestroySession()
	{
		if (currentSession != null)
		{
			currentSession = null;
		}
	}

	public void OnApplicationPause(bool pause)
	{
		if (currentSession != null)
		{
			// Unity sends the pause flag here, and it is passed on only while a session is held.
			currentSession.OnApplicationPause(pause);
		}
	}

}
