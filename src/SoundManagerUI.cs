/*
 * Plays background music and sound effects from a single singleton. Two BGM sources trade roles,
 * so a new track starts on one while the old track fades on the other. Clips are loaded by name,
 * first from Resources under Sound/Bgm or Sound/Se and otherwise from the asset bundle manager,
 * and cached in a dictionary that playback and unloading both read. PlayBGM records the current
 * track and passes a file name to Crossfade, which loads the clip and starts CoCrossfade; that
 * coroutine swaps the sources, starts playback and runs the fades. BGMLooper then watches the play
 * time, either to loop a single file or to move from an intro file to its loop file. Sound effects
 * play as one-shots on one source, or loop on another source under SELooper.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Holoville.HOTween;
using UnityEngine;
using Niku.Models.Data;

public class SoundManagerUI : Beltelio.Singleton<SoundManagerUI>
{
	/// <summary> プライマリ音源を止める </summary>
	private const byte PRIMARY_SOURCE_STOP = 0;

	/// <summary> プライマリ音源をフェードアウトで止める </summary>
	private const byte PRIMARY_SOURCE_FADE_OUT = 1 << 0;

	/// <summary> セカンダリ音源で再生 </summary>
	private const byte SECONDARY_SOURCE_PLAY = 0;

	/// <summary> セカンダリ音源をにフェードインで再生 </summary>
	private const byte SECONDARY_SOURCE_FADE_IN = 1 << 1;

	/// <summary> プライマリ音源を終了前にフェードアウトしつつ、プライマリ音源もフェードイン開始 </summary>
	private const byte PLAY_SIMULTANEOUSLY = 0; //0xxx xxxx

	/// <summary> プライマリ音源を終了後にフェードアウトしつつ、プライマリ音源もフェードイン開始 </summary>
	private const byte PLAY_AFTER = 1 << 2; //0xxx xxxx

	/// <summary> プライマリ音源を10秒付近にフェードアウトしつつ、プライマリ音源もフェードイン開始 </summary>
	private const byte PLAY_AT_MIDDLE = 1 << 3; //0xxx xxxx

	/// <summary> プライマリ音源の終了を待たずにループポイントにジャンプ </summary>
	private const byte JUMP_TO_LOOPSTART = 1 << 4;

	/// <summary>
	/// Bit 0 fades the old source out and bit 1 fades the new source in. Bits 2 and 3 mark after
	/// and middle timing, and bit 4 restarts the current track. The zero-valued stop and play
	/// constants add nothing to a combination, so StopWhilePlay is 0 and StopThenPlay has the same
	/// value as PlayAfter. CoCrossfade reads only bits 0 and 1 by mask, and compares the whole
	/// value for PlayAfter, StopWhilePlay and JumpToLoopStart.
	/// </summary>
	[System.Flags]
	public enum CrossFadeTypes : byte
	{
		PrimarySourceFadeOut = PRIMARY_SOURCE_FADE_OUT, //00xx xxx1
		SecondarySourceFadeIn = SECONDARY_SOURCE_FADE_IN, //00xx xx10
		PlayAfter = PLAY_AFTER, //00xx x100
		PlayAtMiddle = PLAY_AT_MIDDLE, //00xx 1000

		CrossFade = PRIMARY_SOURCE_FADE_OUT | SECONDARY_SOURCE_FADE_IN, //00xx xx11

		// 再生中にフェードアウト（デフォルト）
		FadeOutWhilePlay = PRIMARY_SOURCE_FADE_OUT, //00xx xxx1

		// フェードイン終了後に停止
		StopWhileFadeIn = SECONDARY_SOURCE_FADE_IN, //00xx xx10

		// 停止して再生
		StopWhilePlay = PRIMARY_SOURCE_STOP | SECONDARY_SOURCE_PLAY, //00xx xx00

		// 停止後にフェードインして再生（暗転状態で流す等向け、フェードアウトは別途実行し、完了後にフェードインのみさせたい場合に）
		FadeOutThenFadeIn = PLAY_AFTER | PRIMARY_SOURCE_FADE_OUT | SECONDARY_SOURCE_FADE_IN, //00xx x111

		// 停止後に再生（画面遷移等の前に意図的にBGM停止させたい場合）
		FadeOutThenPlay = PLAY_AFTER | PRIMARY_SOURCE_FADE_OUT | SECONDARY_SOURCE_PLAY, //00xx x101

		// 停止してフェードインして再生（正直良くわからない）
		StopThenFadeIn = PLAY_AFTER | PRIMARY_SOURCE_STOP | SECONDARY_SOURCE_FADE_IN, //00xx x110

		// 停止して再生（マップからクエストに移動する際に停止しておきたい場合）
		StopThenPlay = PLAY_AFTER | PRIMARY_SOURCE_STOP | SECONDARY_SOURCE_PLAY, //00xx x100

		// 10秒付近でフェードアウトして再生
		FadeOutAWhileThenPlay = PLAY_AT_MIDDLE | PRIMARY_SOURCE_FADE_OUT | SECONDARY_SOURCE_PLAY, //00xx 1001

		// 10秒付近で停止してフェードインして再生
		StopAWhileThenFadeIn = PLAY_AT_MIDDLE | PRIMARY_SOURCE_STOP | SECONDARY_SOURCE_FADE_IN, //00xx 1010

		// 10秒付近で停止して再生
		StopAWhileThenPlay = PLAY_AT_MIDDLE | PRIMARY_SOURCE_STOP | SECONDARY_SOURCE_PLAY, //00xx 1000

		// ループポイントにジャンプ
		JumpToLoopStart = JUMP_TO_LOOPSTART, //0001 0000

		// Names the screens pass: fade both sources at the same time, cut the old track, or the default crossfade
		Both = CrossFade,
		SameTime = CrossFade,
		Mute = StopWhilePlay,
		Overwrite = StopWhilePlay,
		Back = CrossFade,
		NormalSoundVolume = CrossFade,
		PlayFinalBGMLoop = CrossFade,
		SpendTime = CrossFade,
		Time = CrossFade,
	}

	private const float DefaultPitch = 1.0f;
	private static float DefaultVolume { get { return 1.0f; } }

	private const string SoundRootPath = "Sound/";

	/// <summary>
	/// BGM and SE clips share this map, keyed by bare file name, so whichever clip is loaded first
	/// under a name is the one kept.
	/// </summary>
	private Dictionary<string, AudioClip> _loadedClips = new Dictionary<string, AudioClip>();
	public bool isFading { get { return _isFading; } }
	/// <summary>
	/// Reads whichever source currently holds the primary role, and that role changes on every
	/// swap.
	/// </summary>
	public bool isPlayingBGM { get { return _primaryBGMSource.isPlaying; } }
	public bool isPlayingLoopSE { get { return _loopSESource.isPlaying; } }

	/// <summary>
	/// Both BGM sources are muted together because either one may hold the primary role at any
	/// moment.
	/// </summary>
	public bool isBGMMute
	{
		get { return _isBGMMute; }
		set
		{
			_isBGMMute = value;
			_primaryBGMSource.mute = value;
			_secondaryBGMSource.mute = value;
		}
	}

	public bool isSEMute
	{
		get { return _isSEMute; }
		set
		{
			_isSEMute = value;
			_primarySESource.mute = value;
			_loopSESource.mute = value;
		}
	}

	/// <summary>
	/// Init overwrites this field and the secondary one from bgmSource1 and bgmSource2, so the
	/// serialized values of these two are replaced at startup.
	/// </summary>
	[SerializeField]
	private AudioSource _primaryBGMSource;

	[SerializeField]
	private AudioSource _secondaryBGMSource;

	/// <summary>
	/// These fixed references keep their identity while the primary and secondary roles swap
	/// between them; GetDumpText reports them under these names.
	/// </summary>
	[SerializeField]
	private AudioSource bgmSource1;

	[SerializeField]
	private AudioSource bgmSource2;

	[SerializeField]
	private AudioSource _primarySESource;

	[SerializeField]
	private AudioSource _loopSESource;

	[SerializeField]
	private List<AudioLowPassFilter> _bgmLowPassFilters;

	private bool _isFading;

	private bool _isBGMMute;

	private bool _isSEMute;

	/// <summary>
	/// Null means no track is set. PlayBGM compares its bgmId to skip a repeated request. Crossfade
	/// drops a loaded clip that no longer matches it. StopBGM clears it.
	/// </summary>
	private BgmDataContainer currentBgmData;

	/// <summary>
	/// The PlayLoopSE load callback compares against this value, so a load that finishes after a
	/// newer request or after StopLoopSE does not start playing.
	/// </summary>
	private SeId currentLoopSeId;

	/// <summary>
	/// Enables every BGM low-pass filter with the given cutoff in hertz, 5000 by default;
	/// ClearLowPassFilter only disables them and leaves the cutoff as set.
	/// </summary>
	public void SetLowPassFilter(int cutoffFrequency = 5000)
	{
		foreach (var aFilter in _bgmLowPassFilters)
		{
			aFilter.enabled = true;
			aFilter.cutoffFrequency = cutoffFrequency;
		}
	}

	public void ClearLowPassFilter()
	{
		_bgmLowPassFilters.ForEach(aFilter => { aFilter.enabled = false; });
	}

	/// <summary>
	/// Matches on AudioClip.name rather than on the cache key, so these checks rely on each asset
	/// being named like the file name it was loaded under.
	/// </summary>
	private bool isPlayingClip(AudioSource source, string clipName)
	{
		return isCurrentClip(source, clipName) && source.isPlaying;
	}

	private bool isCurrentClip(AudioSource source, string clipName)
	{
		return (source.clip != null) && (source.clip.name == clipName);
	}

	public bool isLoadedClip(string clipName)
	{
		return _loadedClips.ContainsKey(clipName);
	}

	/// <summary>
	/// The first clip cached under a name wins; a later clip for the same name is ignored instead
	/// of making Dictionary.Add throw on a duplicate key.
	/// </summary>
	public void SafelyAddLoadedClip(string clipName, AudioClip audioClip)
	{
		if (!isLoadedClip(clipName))
		{
			_loadedClips.Add(clipName, audioClip);
		}
	}

	/// <summary>
	/// Expects currentBgmData to be set, because its loop fields are read directly.
	/// </summary>
	public string GetDumpText()
	{
		StringBuilder result = new StringBuilder();
		result.Append(currentBgmData + "\n");
		result.Append("loopStart=" + currentBgmData.GetLoopStart() + "\n");
		result.Append("loopEnd=" + currentBgmData.GetLoopEnd() + "\n");
		result.Append("loopMethod=" + currentBgmData.GetLoopMethod() + "\n");

		result.Append(_primaryBGMSource.name + "\n");
		if (_primaryBGMSource.clip != null)
		{
			result.Append("length=" + _primaryBGMSource.clip.length + "\n");
		}
		result.Append(_primaryBGMSource.name + "\n");
		result.Append("_primaryBGMSource.time=" + _primaryBGMSource.time + "\n");
		result.Append("_primaryBGMSource.volume=" + _primaryBGMSource.volume + "\n");
		result.Append("_secondaryBGMSource.time=" + _secondaryBGMSource.time + "\n");
		result.Append("_secondaryBGMSource.volume=" + _secondaryBGMSource.volume + "\n");

		result.Append("\n");

		result.Append("bgmSource1.time=" + bgmSource1.time + "\n");
		result.Append("bgmSource1.volume=" + bgmSource1.volume + "\n");
		result.Append("bgmSource1.clip=" + bgmSource1.clip + "\n");

		result.Append("bgmSource2.time=" + bgmSource2.time + "\n");
		result.Append("bgmSource2.volume=" + bgmSource2.volume + "\n");
		result.Append("bgmSource2.clip=" + bgmSource2.clip + "\n");

		result.Append("\n");

		result.Append("time=" + _primaryBGMSource.time + "\n");
		return result.ToString();
	}

	/// <summary>
	/// The primary role starts on bgmSource1. LoadSettings is applied once now and again on every
	/// settings change, so the mute flags follow the settings.
	/// </summary>
	public override void Init()
	{
		base.Init();
		this._primaryBGMSource = this.bgmSource1;
		this._secondaryBGMSource = this.bgmSource2;

		LoadSettings();
		SettingsManager.instance.onSettingChanged += LoadSettings;
		OggAudioClipLoader.ClearSoundCacheFolder();
	}

	public void LoadAllSE(System.Action onComplete = null)
	{
		StartCoroutine(LoadAllSEExec(onComplete));
	}

	/// <summary>
	/// Loads each SE in turn and waits frame by frame for its callback. Failure also sets isLoaded,
	/// so a missing clip does not stall the loop. onComplete runs after the last SE.
	/// </summary>
	public IEnumerator LoadAllSEExec(System.Action onComplete = null)
	{
		List<SeId> seIdList = SeIdExtention.GetAllSE();
		foreach (var seId in seIdList)
		{
			bool isLoaded = false;
			LoadSE(SeIdExtention.GetFilename(seId), () => { isLoaded = true; }, () => { isLoaded = true; });
			while (!isLoaded)
			{
				yield return new WaitForEndOfFrame();
			}
		}

		onComplete.Call();
	}

	public void LoadAllBGM(System.Action onComplete = null)
	{
		StartCoroutine(LoadAllBGMExec(onComplete));
	}

	/// <summary>
	/// For each BGM id, the main file is loaded, plus the intro file when the id has one.
	/// </summary>
	public IEnumerator LoadAllBGMExec(System.Action onComplete = null)
	{
		List<BgmId> BgmIdList = BgmIdExtention.GetAllBgm();
		foreach (var bgmId in BgmIdList)
		{
			bool isLoaded = false;
			List<string> fileNames = new List<string>();
			fileNames.Add(BgmIdExtention.GetFilename(bgmId));
			if (BgmIdExtention.HasIntro(bgmId))
			{
				fileNames.Add(BgmIdExtention.GetIntroFilename(bgmId));
			}
			foreach (var fileName in fileNames)
			{
				LoadBGM(fileName, () => { isLoaded = true; }, () => { isLoaded = true; });
				while (!isLoaded)
				{
					yield return new WaitForEndOfFrame();
				}
			}
		}
		onComplete.Call();
	}

	/// <summary>
	/// The settings store an enable flag, so it is inverted into mute.
	/// </summary>
	private void LoadSettings()
	{
		isBGMMute = !SettingsManager.instance.bgmEnable;
		isSEMute = !SettingsManager.instance.seEnable;
	}

	/// <summary>
	/// A cached name calls onSuccess at once. Otherwise the path is built under the BGM folder, for
	/// example clipName "title" gives "Sound/Bgm/title".
	/// </summary>
	private void LoadBGM(string clipName, System.Action onSuccess, System.Action onFailure)
	{
		if (isLoadedClip(clipName))
		{
			onSuccess.Call();
		}
		else
		{
			string path = SoundRootPath + "Bgm/" + clipName;
			LoadAudioClip(clipName, path, onSuccess, onFailure);
		}
	}

	private void LoadSE(string clipName, System.Action onSuccess, System.Action onFailure)
	{
		if (isLoadedClip(clipName))
		{
			onSuccess.Call();
		}
		else
		{
			string path = SoundRootPath + "Se/" + clipName;
			LoadAudioClip(clipName, path, onSuccess, onFailure);
		}
	}

	/// <summary>
	/// Tries Resources first, then falls back to the asset bundle manager, which is given the clip
	/// name rather than the path. The clip is cached on either success, and onFailure runs only
	/// when the bundle returns null.
	/// </summary>
	private void LoadAudioClip(string clipName, string path, System.Action onSuccess, System.Action onFailure)
	{
		LoadClipFromAudioClip(clipName, path,
			audioClip =>
			{
				SafelyAddLoadedClip(clipName, audioClip);
				onSuccess.Call();
			},
			() =>
			{
				AssetBundleManager.Instance.GetAudioClip(clipName,
					audioClip =>
					{
						if (audioClip != null)
						{
							SafelyAddLoadedClip(clipName, audioClip);
							onSuccess.Call();
						}
						else
						{
							Debug.LogError("Load AudioClip[" + path + "] failuer");
							onFailure.Call();
						}
					});
			});
	}

	private void LoadClipFromAudioClip(string clipName, string path, System.Action<AudioClip> onSuccess, System.Action onFailure)
	{
		// Resources.Load is synchronous, so when the clip is found, onSuccess runs before this
		// method returns.
		AudioClip laodAudioClip = Resources.Load(path) as AudioClip;
		if (laodAudioClip != null)
		{
			onSuccess.Call(laodAudioClip);
		}
		else
		{
			onFailure.Call();
		}
	}

	/// <summary>
	/// A request for the id already set returns early, so a repeated call does not restart the
	/// track. Master data supplies the volume when found; otherwise the enum overload is used with
	/// the same id. When the track has an intro file, that file plays first and BGMLooper later
	/// moves playback to the loop file.
	/// </summary>
	public void PlayBGM(int bgmId, CrossFadeTypes crossFadeType = CrossFadeTypes.CrossFade, float duration = 0.5f, float startTime = 0)
	{
		if (currentBgmData == null)
		{
			currentBgmData = new BgmDataContainer();
		}
		if (currentBgmData.bgmId == bgmId)
		{
			return;
		}
		Niku.Models.Data.BgmData data = Niku.Models.Data.BgmData.GetDataByBgmId(bgmId);
		if (!data.isNull)
		{
			currentBgmData = new BgmDataContainer(data);
			string path = currentBgmData.GetFilename();
			if (currentBgmData.HasIntro())
			{
				path = currentBgmData.GetIntroFilename();
			}
			Crossfade(path, duration, crossFadeType, false, null, startTime, 0f, currentBgmData.volume);
			DebugScreen.Log(path + "をマスターから再生volume = " + currentBgmData.volume);
		}
		else
		{
			PlayBGM((BgmId)bgmId, crossFadeType, duration, startTime);
		}
	}

	/// <summary>
	/// Builds the track data from the BgmId extension methods and plays at DefaultVolume (1)
	/// instead of a master-data volume.
	/// </summary>
	public void PlayBGM(BgmId bgmId, CrossFadeTypes crossFadeType = CrossFadeTypes.CrossFade, float duration = 0.5f, float startTime = 0)
	{
		if (currentBgmData == null)
		{
			currentBgmData = new BgmDataContainer();
		}
		if (currentBgmData.bgmId != (int)bgmId)
		{
			currentBgmData = new BgmDataContainer(bgmId.GetFilename(), (int)bgmId, bgmId.GetIntroFilename(), bgmId.GetLoopStart(), bgmId.GetLoopEnd(), bgmId.GetLoopMethod());
			string path = currentBgmData.GetFilename();
			if (currentBgmData.HasIntro())
			{
				path = currentBgmData.GetIntroFilename();
			}
			Crossfade(path, duration, crossFadeType, false, null, startTime, 0f, DefaultVolume);
		}
	}

	private AudioClip GetAudioClip(string clipname)
	{
		AudioClip _clip = null;

		if (isLoadedClip(clipname))
		{
			_clip = _loadedClips[clipname];
		}

		return _clip;
	}

	/// <summary>
	/// Volume is zeroed before stopping both sources. Stopping BGMLooper by name matches the
	/// string-started coroutine from PlayBGMLoop.
	/// </summary>
	public void StopBGM()
	{
		if (currentBgmData != null)
		{
			currentBgmData = null;
		}
		this._primaryBGMSource.volume = 0f;
		this._secondaryBGMSource.volume = 0f;
		this._primaryBGMSource.Stop();
		this._secondaryBGMSource.Stop();
		StopCoroutine("BGMLooper");
	}

	public void StopSE()
	{
		if (this._primarySESource != null)
		{
			this._primarySESource.volume = 0f;
			this._primarySESource.Stop();
		}
	}

	/// <summary>
	/// The time spent loading is taken off the delay. For example, a delay of 0.5 with a load of
	/// 0.2 leaves a 0.3 s wait, while a cached clip loses almost nothing.
	/// </summary>
	public void Crossfade(string clipName, float duration, CrossFadeTypes crossFadeType, bool forcePlay = false, System.Action onComplete = null, float startTime = 0f, float delay = 0f, float volume = 1f)
	{
		float loadStart = Time.realtimeSinceStartup;
		LoadBGM(clipName, () =>
			{
				// A clip already playing as primary is not restarted unless forcePlay is set, and
				// onComplete still runs.
				if (isPlayingClip(_primaryBGMSource, clipName) && !forcePlay)
				{
					onComplete.Call();
					return;
				}
				// If another track was requested while this clip was loading, the load result is
				// dropped without calling onComplete.
				if (currentBgmData == null || !currentBgmData.IsCurrentClip(clipName))
				{
					return;
				}
				float loaded = Time.realtimeSinceStartup;
				float loadTime = loaded - loadStart;
				StartCoroutine(CoCrossfade(GetAudioClip(clipName), duration, crossFadeType, onComplete, startTime, delay - loadTime, volume));
			},
			() =>
			{
				Debug.Log("AudioClip[" + clipName + "] not found");
			});
	}

	/// <summary>
	/// Stops any running looper first, so only one coroutine watches the primary source. A NO_LOOP
	/// track ignores startTime and plays once from 0.
	/// </summary>
	private void PlayNextBGM(float startTime = 0, float deltaTime = 0)
	{
		StopCoroutine("BGMLooper");
		if (currentBgmData.GetLoopMethod() == LoopMethod.NO_LOOP)
		{
			PlayBGMOneShot();
		}
		else
		{
			PlayBGMLoop(startTime, deltaTime);
		}
	}

	private void PlayBGMOneShot()
	{
		this._primaryBGMSource.loop = false;
		this._primaryBGMSource.time = 0f;
		this._primaryBGMSource.Play();
	}

	/// <summary>
	/// loop=true lets the source wrap at clip end on its own. PlayScheduled starts the audio delay
	/// seconds ahead on the DSP clock, and the looper waits the same delay before watching.
	/// </summary>
	private void PlayBGMLoop(float startTime, float delay = 0f)
	{
		this._primaryBGMSource.loop = true;
		this._primaryBGMSource.time = startTime;
		this._primaryBGMSource.PlayScheduled((double)AudioSettings.dspTime + delay);
		StartCoroutine("BGMLooper", delay);
	}

	private void StopPrevBGM()
	{
		this._secondaryBGMSource.Stop();
	}

	/// <summary>
	/// If both loop points are negative, there is nothing to manage. Otherwise a non-positive start
	/// becomes 0 and a non-positive end becomes the clip length; for example, start -1 and end 90
	/// give a 0–90 s loop.
	/// </summary>
	private IEnumerator BGMLooper(float delay = 0f)
	{
		float loopStart = currentBgmData.GetLoopStart();
		float loopEnd = currentBgmData.GetLoopEnd();
		if (loopStart < 0 && loopEnd < 0)
		{
			yield break;
		}
		yield return StartCoroutine(TimeUtils.WaitForSecondsIgnoreTimeScale(delay));
		loopStart = loopStart > 0 ? loopStart : 0;
		loopEnd = loopEnd > 0 ? loopEnd : _primaryBGMSource.clip.length;
		LoopMethod loopMethod = currentBgmData.GetLoopMethod();
		int currentTimeSample = _primaryBGMSource.timeSamples;
		switch (loopMethod)
		{
			// Jumps back to loopStart when the time passes loopEnd, or when timeSamples went
			// backwards because the source wrapped at clip end by itself. A wrap therefore lands
			// on loopStart rather than on 0.
			case LoopMethod.SINGLE_FILE:
				while (_primaryBGMSource.isPlaying)
				{
					if (_primaryBGMSource.time > loopEnd || currentTimeSample > _primaryBGMSource.timeSamples)
					{
						_primaryBGMSource.time = loopStart;
					}
					currentTimeSample = _primaryBGMSource.timeSamples;
					yield return null;
				}
				break;

			case LoopMethod.SEPARATE_INTRO_WITH_LOOP_BUFFER:
				// Which of the two files is playing decides which branch below can fire.
				bool isIntroPart = isPlayingClip(_primaryBGMSource, currentBgmData.GetIntroFilename());
				bool isLoopPart = isPlayingClip(_primaryBGMSource, currentBgmData.GetFilename());
				bool justBeforePause = false;
				//デバッグ時のポーズで曲が途中で止まっていたのを、yield return nullを入れることで修正。
				//一瞬でポーズが外されてしまうことで正常に再生を止めると、次フレームで
				//AudioSourceの再生時間が０に戻ってしまう事象が発生。
				while (_primaryBGMSource.isPlaying || justBeforePause)
				{
					// Here loopStart marks where the intro hands over. The loop file is requested
					// 0.5 s early with a 0.5 s delay, less load time, so it begins about when the
					// intro reaches that point.
					if (isIntroPart && _primaryBGMSource.time > loopStart - 0.5f)
					{
						// intro->loopに移行する際は duration 0.2秒フェードアウトのみ、other->loopはフェードイン
						Crossfade(currentBgmData.GetFilename(), 0.2f, CrossFadeTypes.CrossFade, false, null, 0f, 0.5f, currentBgmData.volume);
						yield break;
					}
					else if (isLoopPart && _primaryBGMSource.time > loopEnd) // （エピソード曲限定）ループポイントにジャンプ
					{
						var volume = currentBgmData.volume;
						// forcePlay gets past the already-playing check in Crossfade, and
						// JumpToLoopStart makes CoCrossfade restart the same primary source at 0
						// without swapping.
						Crossfade(currentBgmData.GetFilename(), 0.2f, CrossFadeTypes.JumpToLoopStart, true, null, 0f, 0f, volume);
						yield break;
					}
					yield return null;

					justBeforePause = !_primaryBGMSource.isPlaying && _primarySESource.volume != 0;
				}
				break;
		}
	}

	/// <summary>
	/// すでに再生中の音源をフェードアウトさせながら、次の音源をフェードさせるコルーチン
	/// </summary>
	/// <returns>The crossfade.</returns>
	/// <param name="clip">再生するクリップ</param>
	/// <param name="duration">クロスフェードする時間</param>
	/// <param name="onComplete">クロスフェードが完了したら呼ぶ</param>
	/// <param name="startTime">クロスフェード開始時間</param>
	/// <param name="delay">クロスフェードの前に再生するまで待つ時間</param>
	/// <param name="volume">目標ボリューム</param>
	private IEnumerator CoCrossfade(AudioClip clip, float duration, CrossFadeTypes crossFadeType, System.Action onComplete, float startTime, float delay, float volume)
	{
		// The same clip is already playing, so there is nothing to swap: it restarts at startTime
		// in place, with a new looper.
		if (crossFadeType == CrossFadeTypes.JumpToLoopStart)
		{
			PlayNextBGM(startTime);
			yield break;
		}
		// クロスフェードの対象となるsourceの音を指定
		_secondaryBGMSource.clip = clip;
		// The comparison uses the whole value, not a mask. So StopThenPlay (equal to PlayAfter),
		// Mute and Overwrite (both 0) take this immediate path, while FadeOutThenPlay (PlayAfter
		// plus fade-out, 5) goes on to the fading branch with only a fade-out.
		if (duration == 0 || crossFadeType == CrossFadeTypes.PlayAfter || crossFadeType == CrossFadeTypes.StopWhilePlay)
		{
			// After the swap, the new clip, which was set on the secondary source, sits on the
			// primary source, and the old track is stopped on the new secondary.
			SwapSource();
			_primaryBGMSource.volume = volume;
			PlayNextBGM(startTime);
			// 即フェードアウトでも、次の音を再生後に実施する (PlayAfter, StopWhilePlay)
			StopPrevBGM();
			onComplete.Call();
		}
		else
			// クロスフェードの中でも、通常のクロスフェード
		{
			// isFading stays true across the delay and both fades.
			_isFading = true;
			SwapSource();
			// The new track is scheduled delay seconds ahead and the same delay is awaited, so the
			// fades begin as the new audio starts.
			PlayNextBGM(startTime, delay);
			yield return StartCoroutine(TimeUtils.WaitForSecondsIgnoreTimeScale(delay));

			Tweener fadeOutBgmTweener = null;
			Tweener fadeInBgmTweener = null;

			// For example, CrossFade (3) sets both bits and fades both sources, while
			// StopWhileFadeIn (2) cuts the old source and fades only the new one.
			if ((crossFadeType & CrossFadeTypes.FadeOutWhilePlay) == CrossFadeTypes.FadeOutWhilePlay)
			{
				// 古い音源をフェードアウト
				fadeOutBgmTweener = HOTween.To(_secondaryBGMSource, duration, new TweenParms().Prop("volume", 0).UpdateType(UpdateType.TimeScaleIndependentUpdate));
			}
			else
			{
				// 一瞬でフェードアウト
				_secondaryBGMSource.volume = 0f;
				_secondaryBGMSource.Stop();
			}

			if ((crossFadeType & CrossFadeTypes.StopWhileFadeIn) == CrossFadeTypes.StopWhileFadeIn)
			{
				// 新しい音源をフェードインしながら再生
				_primaryBGMSource.volume = 0.0001f;
				fadeInBgmTweener = HOTween.To(_primaryBGMSource, duration, new TweenParms().Prop("volume", volume).UpdateType(UpdateType.TimeScaleIndependentUpdate));
			}
			else
			{
				// 新しい音源ボリュームを設定
				_primaryBGMSource.volume = volume;
			}

            // The two tweens run together, so waiting on one and then the other takes about
            // duration in total.
            if (fadeOutBgmTweener != null)
            {
                yield return StartCoroutine(fadeOutBgmTweener.WaitForCompletion());
            }

            if (fadeInBgmTweener != null)
            {
                yield return StartCoroutine(fadeInBgmTweener.WaitForCompletion());
            }

            // Final volumes are set directly after the tweens and the old source is stopped,
            // whatever state the tweens ended in.
            _primaryBGMSource.volume = volume;
			_secondaryBGMSource.volume = 0f;
			_secondaryBGMSource.Stop();
			_isFading = false;
			onComplete.Call();
		}
	}

	/// <summary>
	/// Only the references are exchanged; each source keeps its clip, volume and playback state.
	/// </summary>
	private void SwapSource()
	{
		AudioSource swapab = this._primaryBGMSource;
		this._primaryBGMSource = this._secondaryBGMSource;
		this._secondaryBGMSource = swapab;
	}

	public void PlaySE(SeId seId, float _pitch = DefaultPitch)
	{
		PlaySE(SeIdExtention.GetFilename(seId), _pitch);
	}

	public void PlaySE(string clipName, float _pitch)
	{
		LoadSE(clipName, () =>
			{
				this._primarySESource.volume = DefaultVolume;
				this._primarySESource.pitch = _pitch;
				// PlayOneShot does not replace the source clip, so overlapping effects share this
				// one source.
				this._primarySESource.PlayOneShot(GetAudioClip(clipName));
			},
			() =>
			{
				Debug.LogError("AudioClip[" + clipName + "] not found");
			});
	}

	/// <summary>
	/// This method plays SE for a consecutive fixed number of times.
	/// </summary>
	public IEnumerator ContinuousPlaySE(SeId _seId, int _playNum, float _oneShotDely, float _pitch = DefaultPitch)
	{
		int _i = 0;
		while (_i < _playNum)
		{
			PlaySE(_seId.GetFilename(), _pitch);
			yield return this.WaitForFixedSeconds(_oneShotDely);
			_i++;
		}
	}

	/// <summary>
	/// This method plays SE for a consecutive fixed number of times.
	/// </summary>
	public IEnumerator ContinuousPlaySE(string _clipName, int _playNum, float _oneShotDely, float _pitch = DefaultPitch)
	{
		int _i = 0;
		while (_i < _playNum)
		{
			PlaySE(_clipName, _pitch);
			yield return this.WaitForFixedSeconds(_oneShotDely);
			_i++;
		}
	}

	public void PlayLoopSE(SeId seId)
	{
		// Set before loading so that the load callback's check against this id passes; the string
		// overload, when called directly, plays only when this id already maps to the same file
		// name.
		currentLoopSeId = seId;
		PlayLoopSE(SeIdExtention.GetFilename(seId));
	}

	public void PlayLoopSE(string clipName)
	{
		LoadSE(clipName, () =>
			{
				// カスタムループの場合読み込まれるまで時間がかかるので、
				// クエストから戻ってきたマップではループ距離が限られるので戦闘エフェクト音が遅れて流れ始める現象を避ける
				if (SeIdExtention.GetFilename(currentLoopSeId) != clipName)
				{
					return;
				}

				// A clip that is already looping is left running, so repeated calls do not restart
				// it.
				if (isPlayingClip(_loopSESource, clipName))
				{
					return;
				}

				// The old looper is stopped before playback restarts, so only one SELooper runs at
				// a time.
				StopCoroutine("SELooper");
				if (!isCurrentClip(_loopSESource, clipName))
				{
					_loopSESource.clip = _loadedClips[clipName];
				}
				_loopSESource.volume = DefaultVolume;
				_loopSESource.pitch = DefaultPitch;
				_loopSESource.Play();
				StartCoroutine("SELooper");
			},
			() =>
			{
				Debug.LogError("AudioClip[" + clipName + "] not found");
			});
	}

	/// <summary>
	/// Loop points come from currentLoopSeId, and a value of 0 or less means no custom point. Time
	/// past a custom end, or timeSamples going backwards after a natural wrap, resets the time to
	/// the custom start or to 0.
	/// </summary>
	private IEnumerator SELooper()
	{
		float loopStart = SeIdExtention.GetLoopStart(currentLoopSeId);
		float loopEnd = SeIdExtention.GetLoopEnd(currentLoopSeId);
		bool customLoopStart = loopStart > 0.0f;
		bool customLoopEnd = loopEnd > 0.0f;
		int currentTimeSample = _loopSESource.timeSamples;
		while (_loopSESource.isPlaying)
		{
			if ((customLoopEnd && (_loopSESource.time > loopEnd) || currentTimeSample > _loopSESource.timeSamples))
			{
				_loopSESource.time = customLoopStart ? loopStart : 0;
			}
			currentTimeSample = _loopSESource.timeSamples;
			yield return null;
		}
	}

	/// <summary>
	/// Clearing the id also makes any pending PlayLoopSE load callback return without playing.
	/// </summary>
	public void StopLoopSE()
	{
		currentLoopSeId = SeId.None;
		_loopSESource.Stop();
		_loopSESource.time = 0;
	}

	/// <summary>
	/// SEの再生中のピッチを指定ピッチ分つり上げる
	/// </summary>
	public void SEChangePitch(SeId seId, float _pitch, float _defaultPitch = DefaultPitch, bool _pitchDownFlag = false)
	{
		SEChangePitch(SeIdExtention.GetFilename(seId), _pitch, _defaultPitch, _pitchDownFlag);
	}

	/// <summary>
	/// SEの再生中のピッチを指定ピッチ分つり上げる
	/// </summary>
	public void SEChangePitch(string clipName, float _pitch, float _defaultPitch = DefaultPitch, bool _pitchDownFlag = false)
	{
		if (_loopSESource.isPlaying && _loopSESource.clip != null && _loopSESource.clip.name == clipName)
		{
			_loopSESource.pitch = _defaultPitch + ((_pitchDownFlag == true) ? -_pitch : _pitch);
		}
	}

	public void UnloadBgm(BgmId bgmId)
	{
		string clipName = bgmId.GetFilename();
		UnloadClip(clipName);
	}

	/// <summary>
	/// Any source holding the clip lets go of it before the asset is unloaded and removed from the
	/// cache. A name not in the cache logs an error.
	/// </summary>
	public void UnloadClip(string clipName)
	{
		if (isCurrentClip(_primaryBGMSource, clipName))
		{
			Debug.LogWarning("プライマリで利用中のクリップを解放します。");
			_primaryBGMSource.clip = null;
		}

		if (isCurrentClip(_secondaryBGMSource, clipName))
		{
			_secondaryBGMSource.clip = null;
		}

		if (isCurrentClip(_loopSESource, clipName))
		{
			_loopSESource.clip = null;
		}

		if (isLoadedClip(clipName))
		{
			Resources.UnloadAsset(_loadedClips[clipName]);
			_loadedClips.Remove(clipName);
		}
		else
		{
			Debug.LogError("AudioClip[" + clipName + "] not found");
		}
	}
}
