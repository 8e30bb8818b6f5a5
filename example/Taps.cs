// The start's taps: each is sent as the engine hands a touch to a button, and then the frames run
// until the screen settles. Type.Method calls an active component's handler, Type.Method:Name
// hands it the object named Name (or, for a handler of no parameter, calls the one on that object; a handler of a
// number is handed the number), flick:dx,dy
// pulls on the touch screen (flick:dx,dy:Name on the object named Name, which NGUI's event system tells of the press
// and the drag), aim: or aim:N pulls the acting piece's shot at the nearest or the Nth enemy piece (and does nothing when no
// battle turn is left to take), wait:Screen runs frames until
// that page or window opens (the other player's turn), or until the button of that name is enabled (the other
// player's arrival) or a label shows that text, wait:N runs N frames, input:Name=text types the text into the input
// field named Name, pause sends the app to the background and back (the scene's scripts get OnApplicationPause,
// true and then false, as the engine sends it), and any other word clicks the code-made Button with that text, else
// the list item that shows it or has that name. While a battle runs, the start prints its state and phase (in PvP, the life of this
// player's team and of the other), and a tap's frames run
// until the battle waits for the player's pull (in a two-player battle, this player's own).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Taps
{
	/// <summary>Sends one tap; false when no handler or button answers to it.</summary>
	public static bool Tap(string tap)
	{
		if (tap.StartsWith("flick:")) return Flick(tap.Substring(6));
		if (tap.StartsWith("aim:")) return Aim(tap.Substring(4));
		if (tap.StartsWith("input:") && tap.Contains('='))
		{
			string[] typed = tap.Substring(6).Split(new[] { '=' }, 2);
			var field = Top<UIInput>(i => i.name == typed[0]);
			if (field != null) field.value = typed[1];
			return field != null;
		}
		if (tap.StartsWith("wait:")) return Wait(tap.Substring(5));
		if (tap == "pause")
		{
			EngineLoop.Broadcast("OnApplicationPause", true);
			EngineLoop.Broadcast("OnApplicationPause", false);
			return true;
		}
		int dot = tap.IndexOf('.');
		var type = dot > 0 ? typeof(BaseScene).Assembly.GetType(tap.Substring(0, dot)) ?? typeof(UIToggle).Assembly.GetType(tap.Substring(0, dot)) : null;
		if (type == null)
		{
			var button = Top<Button>(b => b.labelText == tap);
			if (button != null) button.OnClick();
			// Else a list item that the code filled, by the text it shows (a menu's entries) or its name (a hero icon's
			// listItemPrefab0001, the second of its grid, not a section holding a grid), dragged into view first
			// when its list has scrolled it out.
			var item = button != null ? null : Top<ListItemBase>(i => i.name == tap && i.GetComponentsInChildren<ListItemBase>().All(c => c.gameObject == i.gameObject) || i.GetComponentsInChildren<UILabel>().Any(l => l.text == tap)) ?? ScrollTo(tap);
			if (item != null) item.OnClick();
			return button != null || item != null;
		}
		string[] method = tap.Substring(dot + 1).Split(new[] { ':' }, 2);
		// A handler that the scene file wires to a button may be protected (a banner's).
		var methods = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(m => m.Name == method[0]).ToList();
		// One whose last parameters are optional takes their defaults, as the scene file's button sends none.
		var handler = methods.FirstOrDefault(m => m.GetParameters().Length == method.Length - 1) ?? methods.FirstOrDefault(m => m.GetParameters().Count(p => !p.IsOptional) == method.Length - 1);
		// Type.Method:Name with a handler of no parameter: the script on the object named Name (one banner of three).
		bool onNamed = handler == null && method.Length == 2 && (handler = methods.FirstOrDefault(m => m.GetParameters().Length == 0)) != null;
		var target = handler == null ? null : onNamed ? Top<Component>(c => type.IsInstanceOfType(c) && (c.name == method[1] || c.transform.parent != null && c.transform.parent.name + "/" + c.name == method[1])) : Top<Component>(c => type.IsInstanceOfType(c)) ?? SceneScript(type);
		if (target == null) return false;
		object[] args = new object[0];
		if (method.Length == 2 && !onNamed)
		{
			var named = target.GetComponentsInChildren<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == method[1]) ?? GameObject.Find(method[1]);
			var parameter = handler.GetParameters()[0].ParameterType;
			// A handler of a number is handed the number (the battle's hero panel sends its own, 1 to 4).
			if (parameter != typeof(int) && (named == null || (parameter != typeof(GameObject) && named.GetComponent(parameter) == null))) return false;
			args = new object[] { parameter == typeof(int) ? int.Parse(method[1]) : parameter == typeof(GameObject) ? (object)named : named.GetComponent(parameter) };
		}
		handler.Invoke(target, args.Concat(handler.GetParameters().Skip(args.Length).Select(p => p.DefaultValue)).ToArray());
		return true;
	}

	/// <summary>The active component that answers, on the top screen first: window, page, group, the rest.</summary>
	static T Top<T>(Func<T, bool> match) where T : Component
	{
		var scenes = SceneManager.Instance;
		Component[] order = { Window(), scenes.currentPageScene, scenes.currentGroupScene };
		return UnityEngine.Object.FindObjectsOfType<T>().Where(match)
			.OrderBy(c => order.Select((s, i) => s != null && c.transform.IsChildOf(s.transform) ? i : order.Length).Min())
			.FirstOrDefault();
	}

	/// <summary>A button's script that only the top screen's scene file holds, which no code refers to (the battle
	/// menu's coliseum button): the stand-in's scene gives it as it gives the file's other objects, and it starts
	/// before the touch.</summary>
	static Component SceneScript(Type type)
	{
		var screen = (Component)Window() ?? SceneManager.Instance.currentPageScene;
		if (screen == null || type.IsAbstract || !typeof(MonoBehaviour).IsAssignableFrom(type)) return null;
		var script = screen.transform.Find(type.Name)?.GetComponent(type);
		Frame();
		return script;
	}

	/// <summary>An item out of view in an open list, by the text it shows: its list's scroll view is dragged
	/// until the item is in view (as the list shows items near its middle).</summary>
	static ListItemBase ScrollTo(string text)
	{
		foreach (var list in UnityEngine.Object.FindObjectsOfType<ListContainer>())
		{
			var item = list.GetComponentsInChildren<ListItemBase>(true).FirstOrDefault(i => i.GetComponentsInChildren<UILabel>(true).Any(l => l.text == text));
			if (item == null) continue;
			list.GetComponent<UIScrollView>().MoveRelative(new Vector3(0f, -list.transform.worldToLocalMatrix.MultiplyVector(item.transform.position).y, 0f));
			Frame();
			if (item.gameObject.activeInHierarchy) return item;
		}
		return null;
	}

	/// <summary>Presses the middle of the screen (or the object named after the colon), pulls by dx,dy pixels
	/// over some frames and lets go.</summary>
	static bool Flick(string delta)
	{
		string[] parts = delta.Split(new[] { ':' }, 2);
		var d = parts[0].Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
		var touched = parts.Length == 2 ? Top<Transform>(t => t.name == parts[1])?.gameObject : null;
		if (parts.Length == 2 && touched == null) return false;
		var middle = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
		Input.SimulateMouseMove(middle);
		Input.SimulateMouseButton(0, true);
		UICamera.Notify(touched, "OnPress", true);
		for (int i = 1; i <= 10; i++)
		{
			Frame();
			Input.SimulateMouseMove(middle + new Vector3(d[0], d[1], 0f) * (i / 10f));
			UICamera.Notify(touched, "OnDrag", new Vector2(d[0], d[1]) / 10f);
		}
		Frame();
		Input.SimulateMouseButton(0, false);
		UICamera.Notify(touched, "OnPress", false);
		return true;
	}

	/// <summary>Pulls the acting piece away from an enemy piece, so that its shot runs at it: the nearest (aim:), as the
	/// battle's own enemies pick, or the Nth that can be hit (aim:N), by their places on the ring now; with no battle
	/// turn to take (a battle won, its tip window open), nothing.</summary>
	static bool Aim(string which)
	{
		var ring = RingStatus.Instance;
		// No battle turn to take (the battle won and its tip window open, or no battle): the tap does nothing.
		if (SeqBattle.Instance == null || !SeqBattle.Instance.gameObject.activeInHierarchy || ring == null || Window() != null) return true;
		Vector2 mine = ring.ChrList[ring.G_PhaseID].nowpos2;
		int target = which == "" ? SeqBattle.GetNearestAttackTarget(mine) : Enumerable.Range(0, 20).Where(SeqBattle.isTargetChr).Select(i => (int?)i).ElementAtOrDefault(int.Parse(which) - 1) ?? -1;
		if (target < 0) return true;
		Vector2 pull = (mine - ring.ChrList[target].nowpos2).normalized * 200f;
		Console.WriteLine("aim: piece " + ring.G_PhaseID + " at " + mine + " shoots at piece " + target + " at " + ring.ChrList[target].nowpos2);
		return Flick(pull.x.ToString(CultureInfo.InvariantCulture) + "," + pull.y.ToString(CultureInfo.InvariantCulture));
	}

	/// <summary>Runs frames until the page or window of that name is open, or the button of that name is enabled
	/// (false when neither has come in 60000 frames), or as many frames as a number names (an animation that a tap
	/// ends only once it has played).</summary>
	static bool Wait(string screen)
	{
		int frames;
		if (int.TryParse(screen, out frames))
		{
			for (int i = 0; i < frames; i++) Frame();
			return true;
		}
		for (int i = 0; i < 60000; i++)
		{
			if (Name(SceneManager.Instance.currentPageScene) == screen || Name(Window()) == screen || Top<UIButton>(b => b.name == screen && b.isEnabled) != null || Top<UILabel>(l => l.text == screen) != null) return true;
			Frame();
		}
		return false;
	}

	static void Frame()
	{
		EngineLoop.RunFrame();
		// Replies come over real HTTP, so each frame waits a little; request timeouts run on game time.
		System.Threading.Thread.Sleep(2);
	}

	/// <summary>Runs frames until the screen settles: no page change, shield, loading or request
	/// pending for a second of game time (at most the given number of frames).</summary>
	public static void Settle(int most = 6000)
	{
		var scenes = SceneManager.Instance;
		string last = null;
		for (int quiet = 0, i = 0; quiet < 60 && i < most; i++)
		{
			Frame();
			string now = Describe();
			bool busy = scenes.isLoading || scenes.isBackendLoading || WWW.pending > 0
				|| ShieldManager.Instance.isEnableAnyShieldExcludeWindowBack || LoadingManager.Instance.isEnableAnyShiled || Battling();
			quiet = busy || now != last ? 0 : quiet + 1;
			last = now;
		}
	}

	/// <summary>A battle runs on its own, from its setup (BATTLE_STS up to STGEXEC), until it waits for the player's pull
	/// (in multiplayer, this player's: the other's turn runs on) or a window opens over it.</summary>
	static bool Battling()
	{
		var battle = SeqBattle.Instance;
		return battle != null && battle.gameObject.activeInHierarchy && Window() == null
			&& (battle.G_PhaseSts != SeqBattle.PHASE_STS.INPUTWAIT || battle.K_IsMultiplayerMode && !battle.K_IsMyTurn)
			&& (int)battleSts.GetValue(battle) <= 5;
	}

	static readonly FieldInfo battleSts = typeof(SeqBattle).GetField("G_BattleSts", BindingFlags.NonPublic | BindingFlags.Instance);

	/// <summary>The group, page and window, and a window's title and message.</summary>
	public static string Describe()
	{
		var scenes = SceneManager.Instance;
		string text = "group " + Name(scenes.currentGroupScene) + ", page " + Name(scenes.currentPageScene) + ", window " + Name(Window());
		if (Window() != null)
			foreach (var label in Window().GetComponentsInChildren<UILabel>())
				if ((label.name.StartsWith("title") || label.name.StartsWith("body") || label.name.StartsWith("message")) && !string.IsNullOrEmpty(label.text))
					text += " | " + label.text.Replace("\n", " ");
		var battle = SeqBattle.Instance;
		if (battle != null && battle.gameObject.activeInHierarchy)
			text += " | battle " + battleSts.GetValue(battle) + " " + battle.G_PhaseSts + (battle.K_IsMultiplayerMode ? battle.K_IsMyTurn ? " my turn" : " other's turn" : "")
				+ (SeqBattle.isPvpMode && RingStatus.Instance != null ? ", life " + (int)RingStatus.GetLifeVal() + " to " + (int)RingStatus.GetLifeValPvPEN() : "");
		// The system dialog, while it is open.
		var system = UnityEngine.Object.FindObjectOfType<SystemMessageManager>();
		if (system != null && (bool)typeof(SystemMessageManager).GetField("isDialogOpened", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))
			foreach (var label in system.GetComponentsInChildren<UILabel>())
				if ((label.name.StartsWith("title") || label.name.StartsWith("body")) && !string.IsNullOrEmpty(label.text))
					text += " | dialog: " + label.text.Replace("\n", " ");
		return text;
	}

	/// <summary>The window last opened, while it stays open.</summary>
	static WindowSceneRoot Window()
	{
		var window = SceneManager.Instance.currentWindowScene;
		return window != null && window.gameObject.activeInHierarchy ? window : null;
	}

	static string Name(Component scene) { return scene != null ? scene.GetType().Name : "none"; }
}
