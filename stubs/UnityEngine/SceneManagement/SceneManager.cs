// Stand-in for UnityEngine.SceneManagement: which scene each object belongs to, and loading scenes by name.
// The build ships no scene files: loading the scene of a name creates its root object with the component
// whose type has that name (the code names its scenes after their root classes), its serialized fields
// set as a scene file's reading would set them; unloading the scene destroys its objects.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		internal static int activeHandle = 1;
		static int lastHandle = 1;
		static readonly Dictionary<string, int> loaded = new Dictionary<string, int>();

		public static Scene GetActiveScene() { return new Scene(activeHandle); }

		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			var op = new AsyncOperation();
			LoadScene(sceneName, mode);
			op.Complete();
			return op;
		}

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			var type = RootType(sceneName);
			if (type == null) { Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: no component type has that name"); return; }
			if (mode == LoadSceneMode.Single)
			{
				foreach (var go in RootObjects(h => true)) Object.Destroy(go);
				loaded.Clear();
			}
			int handle = ++lastHandle;
			loaded[sceneName] = handle;
			if (mode == LoadSceneMode.Single) activeHandle = handle;
			var root = new GameObject(sceneName) { sceneHandle = handle, placeholder = true };
			root.SetActive(false);
			var component = root.AddComponent(type);
			SetSerializedDefaults(component);
			string[] held;
			if (sceneObjects.TryGetValue(sceneName, out held))
				foreach (var parts in held.Select(h => h.Split(':')))
				{
					var script = RootType(parts.Length > 1 ? parts[1] : parts[0].Substring(parts[0].LastIndexOf('/') + 1));
					var heldObject = root.transform.Find(parts[0]).gameObject;
					if (script != null) heldObject.GetComponent(script);
				}
			root.SetActive(true);
		}

		/// <summary>The objects a scene holds beside its root that the code finds by type (FindObjectOfType, an
		/// Instance set in Awake) rather than through the root's fields: each path names its object, whose
		/// component is of the path's last name (none when no script has it: a folder) or of the type after a colon.
		/// The battle pages hold the battle, its stage data and the managers that find the battle's modules under it,
		/// the battle as the menu screen of the UI manager (System/UIManager/Menu), beside its overlay folder, and the players'
		/// chat bubbles (BattleSerifEffectManager) on its game screen; the PvP page also the manager of the skill balls that
		/// only a PvP battle throws in and that of its bond boxes.</summary>
		static readonly string[] BattleObjects =
		{
			"System:MainSystem", "System/UIManager", "System/UIManager:AssetBundleManagerValnovan", "System/UIManager/Overlay", "System/UIManager/GAME",
			"System/UIManager/Menu/SeqBattle", "System/UIManager/Menu/SeqBattle:HitEffectManager", "System/UIManager/Menu/SeqBattle:RingItemManager",
			"System/UIManager/Menu/SeqBattle:RingExObjManager", "System/UIManager/Menu/SeqBattle:RingPlayerExObjManager",
			"System/UIManager/Menu/SeqBattle:RingKizunaObjManager", "System/UIManager/Menu/SeqBattle:RingBombManager", "System/UIManager/Menu/SeqBattle:RingMeat",
			"System/UIManager/Menu/SeqBattle:RingArrowManager", "System/UIManager/Menu/SeqBattle/StageDataManager", "System/UIManager/Menu/SeqBattle/RingCashManager",
			"InputManager", "ModelManager", "System/UIManager/Menu/SeqBattle/HitStop", "System/UIManager/Menu/SeqBattle/ParticleEffect",
			"System/UIManager/Menu/SeqBattle/BulletManager", "System/UIManager/Menu/SeqBattle/RingCamera", "System/UIManager/Menu/SeqBattle/StageObject",
			"System/UIManager/Menu/SeqBattle/RingSysFade", "System/UIManager/Menu/SeqBattle/GimicManager", "System/UIManager/Menu/SeqBattle/MapGimic",
			"System/UIManager/Menu/SeqBattle/OverParticleEffect", "System/UIManager/Menu/SeqBattle/StatusChangeEffect",
			"System/UIManager/Menu/SeqBattle/MountainAreaEffect", "RenderQueueAdjusterManager",
			"System/UIManager/GAME/BattleSerifEffectManager",
		};

		static readonly Dictionary<string, string[]> sceneObjects = new Dictionary<string, string[]>
		{
			{ "GamePageScene", BattleObjects },
			{ "PvpPageScene", BattleObjects.Concat(new[] { "System/UIManager/Menu/SeqBattle:RingSkillItemManager", "System/UIManager/Menu/SeqBattle:RingKizunaObjManagerPvP", "System/UIManager/Menu/SeqBattle/RingGimicPvP" }).ToArray() },
		};

		[Obsolete("Use UnloadSceneAsync")]
		public static bool UnloadScene(string sceneName) { return Unload(sceneName); }

		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			var op = new AsyncOperation();
			Unload(sceneName);
			op.Complete();
			return op;
		}

		static bool Unload(string sceneName)
		{
			int handle;
			if (!loaded.TryGetValue(sceneName, out handle)) return false;
			loaded.Remove(sceneName);
			foreach (var go in RootObjects(h => h == handle)) Object.Destroy(go);
			return true;
		}

		static List<GameObject> RootObjects(Func<int, bool> inScene)
		{
			return EngineLoop.LiveObjects().Where(g => g.transform.parent == null && !g.dontDestroyOnLoad && inScene(g.sceneHandle)).ToList();
		}

		static readonly Dictionary<string, Type> rootTypes = new Dictionary<string, Type>();

		internal static Type RootType(string name)
		{
			Type found;
			if (rootTypes.TryGetValue(name, out found)) return found;
			var types = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a =>
			{
				try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
			}).Where(t => t.Name == name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericType).ToList();
			return rootTypes[name] = types.FirstOrDefault(t => t.Namespace == null) ?? types.FirstOrDefault();
		}

		/// <summary>A list or array of objects or components in a scene holds some: three blank children named after
		/// the field with their index, filled as a single reference is; more where its owner reads more (the news
		/// item's four description labels, after its summary label).</summary>
		static List<object> Blanks(Component owner, bool fill, Type element, string name, int depth)
		{
			var items = new List<object>();
			int count = 0;
			string key = owner == null ? null : owner.GetType().Name + "." + name;
			bool listed = key != null && (listCounts.TryGetValue(owner.transform.root.name + "/" + key, out count) || listCounts.TryGetValue(key, out count));
			if (!listed) count = 3;
			// A list of the script's own serializable class (the awakening page's grids, one a tab) or of data assets (the
			// ring's commentators) holds as many as listCounts names, each filled within its owner.
			if (listed && fill && (element.IsNested && element.IsSerializable || typeof(ScriptableObject).IsAssignableFrom(element)))
			{
				for (int i = 0; i < count; i++) { var item = Activator.CreateInstance(element, true); SetSerializedDefaults(item, depth + 1, false, owner); items.Add(item); }
				return items;
			}
			// A list of an abstract script holds the kind the scene file holds (heldKinds: the result scene's pages).
			string kind;
			if (key != null && element.IsAbstract && heldKinds.TryGetValue(key, out kind)) element = RootType(kind);
			for (int i = 0; owner != null && fill && i < count && (element == typeof(GameObject) || typeof(Component).IsAssignableFrom(element) && !element.IsAbstract); i++)
			{
				var child = GameObject.Placeholder(name + i, owner.transform);
				if (element == typeof(GameObject)) { items.Add(child); continue; }
				var component = child.AddComponent(element);
				if (element.Assembly == owner.GetType().Assembly) SetSerializedDefaults(component, depth + 1);
				// Each item of a scene's list is one of its kinds (a tab of each type): a kind left at no value of its
				// enum is the enum's value of the item's index.
				foreach (var f in element.GetFields(BindingFlags.Instance | BindingFlags.Public))
					if (f.FieldType.IsEnum && !Enum.IsDefined(f.FieldType, f.GetValue(component)) && i < Enum.GetValues(f.FieldType).Length)
						f.SetValue(component, Enum.GetValues(f.FieldType).GetValue(i));
				items.Add(component);
			}
			return items;
		}

		/// <summary>What a scene file holds where the code reads more than a blank slot gives: a list's length, a value (a deck
		/// page's pages; each by script, or by scene or object and script; the name of another slot, whose object it holds), a slot's kind (a page's scroll view that its code reads), where a slot's object sits.</summary>
		static readonly Dictionary<string, int> listCounts = new Dictionary<string, int>
		{
			{ "AwakingBaseHeroSelectPageScene.gridContainers", 4 },
			{ "BattleArrow.G_ArrowParts", 20 },
			{ "ChatEditPanel.chatGridIconList", 4 },
			{ "ChrBall.G_BottomRarityCircleObj", 6 },
			{ "ChrBall.G_EffectObjects", 60 },
			{ "ChrBall.G_SprList", 5 },
			{ "ChrBall.G_StatusEffects", 9 },
			{ "ChrBall.G_StatusIconEffects", 8 },
			{ "CoopPlayerSortController.listItems", 4 },
			{ "EnemyMatchPanel.bgSprite", 4 },
			{ "EnemyMatchPanel.heroTexture", 4 },
			{ "GameResultPageScene.gameResultPageList", 1 },
			{ "HeroDetailNamePanel.rareStarSpriteList", 6 },
			{ "HeroDetailPageScene.effectList", 5 },
			{ "HeroToggleManager.toggleList", 4 },
			{ "HitEffectManager.G_AnimeData", 28 },
			{ "MaterialListPageScene.materialIconList", 2 },
			{ "NewsListItem.contentsFullLable", 4 },
			{ "OperationAnimationPageScene.effect_list", 4 },
			{ "OperationTopPageScene.thunderAnimation", 4 },
			{ "PanelMissionRewardPageScene.missionItem", 9 },
			{ "ParticleEffect.G_EffectObjects", 9 },
			{ "PVPEnemyMatchPageScene.enemyMatchPanels", 4 },
			{ "PVPSoloDeckHeroSelectPageScene/DeckEditDeckPanel.playerHeroGridIconList", 4 },
			{ "PVPSoloDeckPanel.pvpSoloDeckHeroPanelList", 4 },
			{ "ReviewWindowScene.ratingList", 5 },
			{ "RingMob.G_MobData", 6 },
			{ "RingMob.G_MobObject", 6 },
			{ "RingMob.G_MobOffset", 6 },
			{ "RingMob.G_MobSprite", 6 },
			{ "RingMob.G_MobTrans", 6 },
			{ "RingRope.RopeGrowEffectObj", 4 },
			{ "RingRope.RopeGrowEffectSprite", 4 },
			{ "RingRope.RopeGrowEffectTrans", 4 },
			{ "SaleHeroConfirmWindowScene.playerHeroIconList", 10 },
			{ "SortFilteringWindowScene.attributeToggleList", 5 },
			{ "TrainingSilhouetteAnimation.silhouettes", 5 },
			{ "Turn.TurnObjects", 4 },
		};

		static readonly Dictionary<string, object> sceneValues = new Dictionary<string, object>
		{
			{ "attributeToggleList0/AttributeToggle.heroAttribute", 1 },
			{ "attributeToggleList1/AttributeToggle.heroAttribute", 2 },
			{ "attributeToggleList2/AttributeToggle.heroAttribute", 3 },
			{ "attributeToggleList3/AttributeToggle.heroAttribute", 4 },
			{ "attributeToggleList4/AttributeToggle.heroAttribute", 5 },
			{ "BattleDeckSelectPageScene/PageContainer.pageCount", 1 },
			{ "CoopDeckSelectPageScene/PageContainer.pageCount", 1 },
			{ "DeckRestorePageScene/UIPanel.mClipping", 3 },
			{ "DeckRestorePageScene/UITable.columns", 0 },
			{ "EditDeckSelectDeckHeroPanel.comboIconSprite", null },
			{ "EditDeckSelectPageScene/UIPanel.mClipping", 3 },
			{ "EditDeckSelectPageScene/UITable.columns", 0 },
			{ "FriendRequestListPageScene/ListContainer.reposition", true },
			{ "HpBar.BarSpeed", 1f },
			{ "LayerHpBar.BarSpeed", 1f },
			{ "PageContainer.generatePageOnAwake", true },
			{ "PageContainer.pageCount", 3 },
			{ "PVPDeckHeroPanel.comboSprite", null },
			{ "ReviewWindowScene.textInput", "feedBackInput" },
			{ "RingMobData._OffsetPos", new Vector2[2] },
			{ "RingMobData._OffsetRot", new Vector2[2] },
		};

		static readonly Dictionary<string, string> placedUnder = new Dictionary<string, string>
		{
			{ "HelperSelectPageScene.updateButtonSprite", "updateButtonSpriteFrame" },
			{ "RewardWindowScene.messageBoxLabel", "messageBoxArea/messageBoxLabelArea" },
			{ "RewardWindowScene.messageBoxLabelNoIcon", "messageBoxNoIconArea/messageBoxLabelArea" },
			{ "StorySelectPageScene.campaignLabel", "campaignLabelFrame" },
			{ "TutorialWindowScene.storyCharacterPanel", "storyCharacterTransform" },
		};

		static readonly Dictionary<string, string> heldKinds = new Dictionary<string, string>
		{
			{ "AbstractMenuPageScene.listItemPrefab", "IconMenuListItem" },
			{ "ChatSettingPageScene.listItemPrefab", "ChatListItem" },
			{ "CoopBattleSelectPageScene.listItemPrefab", "QuestListItem" },
			{ "DebugStoryListPageScene.listItemPrefab", "IconMenuListItem" },
			{ "DeckRestorePageScene/PageContainer.pageObjectPrefab", "EditDeckRestoreDeckPanel" },
			{ "EditDeckSelectPageScene/PageContainer.pageObjectPrefab", "EditDeckSelectDeckPanel" },
			{ "FriendInvitationMenuPageScene.SceneScrollView", "UIScrollView" },
			{ "FriendListPageScene.SceneScrollView", "UIScrollView" },
			{ "FriendRequestListPageScene.SceneScrollView", "UIScrollView" },
			{ "GameResultPageScene.gameResultPageList", "BattleRewardGameResultPage" },
			{ "HelperSelectPageScene.SceneScrollView", "UIScrollView" },
			{ "HeroGridContainer.listItemPrefab", "PlayerHeroGridIcon" },
			{ "HeroMaterialGridContainer.listItemPrefab", "HeroMaterialListItem" },
			{ "MissionListPageScene.SceneScrollView", "UIScrollView" },
			{ "NewsWindowScene.listContainer", "NewsListContainer" },
			{ "StoryListPageScene.listItemPrefab", "IconMenuListItem" },
			{ "StorySelectPageScene.SceneScrollView", "UIScrollView" },
			{ "TransferSecretPasswordPageScene.listItemPrefab", "PullDownListItem" },
			{ "TurnNumberLeftAnimation.numberPart", "ShrinkInGrowOut" },
			{ "TurnNumberLeftAnimation.textPart", "ShrinkInGrowOut" },
		};

		/// <summary>Public slots of outside scripts that the scene files fill (a scroll view's bar, which windows read).</summary>
		static readonly HashSet<string> filledSlots = new HashSet<string>
		{
			"UIScrollView.verticalScrollBar",
		};

		/// <summary>A script's handler that the scene file wires to an event list of one of its slots (a tab's toggle, whose change
		/// runs the tab's OnValueChanged): the slot (by script, or by scene and script), then the list and the handler.</summary>
		static readonly Dictionary<string, string> wiredEvents = new Dictionary<string, string>
		{
			{ "AttributeToggle.uiToggle", "onChange.OnValueChanged" },
			{ "EventSchedulePageScene/Toggle.uiToggle", "onChange.OnValueChanged" },
		};

		/// <summary>As reading a scene file does: serialized strings are never null, lists and arrays hold three blank
		/// objects where they hold objects (see Blanks), else none; a reference to an
		/// object or component gets a blank child object holding it (filled the same way, within the scene's own
		/// code), since the scene's objects are not in the build; a texture, material, clip or curve is a blank one. The public slots of abstract bases (a page's
		/// optional scroll view) stay empty unless marked serialized.</summary>
		internal static void SetSerializedDefaults(object target, int depth = 0, bool hiddenOnly = false, Component within = null)
		{
			var owner = target as Component ?? within;
			for (var t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
					object value;
					if (owner != null && (sceneValues.TryGetValue(owner.transform.root.name + "/" + t.Name + "." + f.Name, out value) || sceneValues.TryGetValue(owner.name + "/" + t.Name + "." + f.Name, out value)) || sceneValues.TryGetValue(t.Name + "." + f.Name, out value)) { f.SetValue(target, f.FieldType.IsEnum ? Enum.ToObject(f.FieldType, value) : value is string slotName && f.FieldType != typeof(string) ? t.GetField(slotName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target) : value); continue; }
					if (hiddenOnly && f.IsPublic && !filledSlots.Contains(target.GetType().Name + "." + f.Name)) continue;
					// A list that the script makes empty holds the scene file's items where listCounts names it.
					string slot = owner == null ? null : owner.GetType().Name + "." + f.Name;
					if (f.GetValue(target) != null && !(slot != null && listCounts.ContainsKey(slot) && f.GetValue(target) is System.Collections.IList made && made.Count == 0)) continue;
					bool listed = slot != null && heldKinds.ContainsKey(slot);
					bool optional = t.IsAbstract && f.IsPublic && f.GetCustomAttribute<SerializeField>() == null && !listed;
					var ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(target, "");
					else if (ft.IsArray && ft.GetArrayRank() == 1)
					{
						var items = Blanks(owner, depth < 3 && !optional, ft.GetElementType(), f.Name, depth);
						var array = Array.CreateInstance(ft.GetElementType(), items.Count);
						for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
						f.SetValue(target, array);
					}
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
					{
						var list = (System.Collections.IList)Activator.CreateInstance(ft);
						foreach (var item in Blanks(owner, depth < 3 && !optional, ft.GetGenericArguments()[0], f.Name, depth)) list.Add(item);
						f.SetValue(target, list);
					}
					else if (ft.IsNested && ft.IsClass && ft.IsSerializable && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
					{
						// A script's own serializable settings class (the gacha animation's timings and curves, the operation animation's parts) is made, as reading the file makes it, its objects within its owner.
						var settings = Activator.CreateInstance(ft, true);
						f.SetValue(target, settings);
						SetSerializedDefaults(settings, depth + 1, false, owner);
					}
					else if (ft == typeof(Texture) || ft == typeof(Texture2D)) f.SetValue(target, new Texture2D(4, 4) { name = f.Name });
					else if (ft == typeof(Material)) f.SetValue(target, new Material(Shader.Find("Blank")) { name = f.Name });
					else if (ft == typeof(AnimationClip) || ft == typeof(AudioClip) || ft == typeof(AnimationCurve)) f.SetValue(target, Activator.CreateInstance(ft, true));
					else if (owner != null && (depth < 6 || hiddenOnly) && !optional && (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract))
					{
						// A slot of the object's own type (an atlas's replacement) stays empty.
						if (ft.IsInstanceOfType(target)) continue;
						// A settings class's slot (one of the operation animation's parts) is an object of its own, not its owner's.
						var component = ft == typeof(GameObject) || target != owner ? null : owner.gameObject.FindComponent(ft);
						// A game script's slot of a script that holds it (a window's star, of its window) is that script.
						for (var up = owner.transform.parent; component == null && target == owner && up != null && ft.Assembly == owner.GetType().Assembly; up = up.parent) component = up.gameObject.FindComponent(ft);
						if (component != null) { f.SetValue(target, component); continue; }
						// A touch collider sits on the object that takes the touch, as NGUI's buttons have it.
						if (typeof(Collider).IsAssignableFrom(ft)) { f.SetValue(target, owner.gameObject.AddComponent(ft)); continue; }
						// A slot named ...Prefab holds a prefab, not an object of the scene, filled from its own root; one that the
						// scene file holds deeper sits there.
						string under;
						bool prefab = f.Name.EndsWith("Prefab");
						var child = GameObject.Placeholder(f.Name, prefab ? null : placedUnder.TryGetValue(slot, out under) ? owner.transform.Find(under) : owner.transform);
						child.placeholderDepth = prefab ? 0 : depth + 1;
						string kind;
						// A page prefab holds the script its scene file gives it (heldKinds, by scene and slot).
						if (ft == typeof(GameObject) && prefab && heldKinds.TryGetValue(owner.transform.root.name + "/" + slot, out kind)) SetSerializedDefaults(child.AddComponent(RootType(kind)));
						if (ft == typeof(GameObject)) { f.SetValue(target, child); continue; }
						child.SetActive(false);
						// A script slot that its owner reads as a kind of it (the shop page's ShopListContainer), or that the
						// scene file holds as a kind of it (the news window's list), holds that kind.
						var own = owner.GetType().GetProperties(BindingFlags.Instance | BindingFlags.NonPublic).FirstOrDefault(p => p.PropertyType.IsSubclassOf(ft));
						var held = own != null ? own.PropertyType : heldKinds.TryGetValue(slot, out kind) ? RootType(kind) : ft;
						f.SetValue(target, component = child.AddComponent(held));
						// An outside script's object (a sprite) holds what its own hidden fields name (its atlas).
						SetSerializedDefaults(component, child.placeholderDepth, ft.Assembly != owner.GetType().Assembly && !listed);
						child.SetActive(true);
					}
					else if (owner != null && depth < 3 && !optional && ft.IsAbstract && typeof(MonoBehaviour).IsAssignableFrom(ft) && Concrete(ft, owner.GetType()) != null)
					{
						// A slot typed by an abstract script holds one of its scripts: the one named most like its owner's;
						// a list's item prefab is a blank prefab of the item named most like its screen's (the news window's),
						// or of the one the scene file holds (heldKinds, by the list's name, or its screen's or a base of it: the menus').
						bool prefab = f.Name.EndsWith("Prefab");
						var child = GameObject.Placeholder(f.Name, prefab ? null : owner.transform);
						var named = prefab ? owner.transform.root.GetComponents<MonoBehaviour>().Select(c => c.GetType()).LastOrDefault() : null;
						string kind;
						if (!heldKinds.TryGetValue(slot, out kind)) kind = ScreenKind(named, f.Name);
						var component = child.AddComponent(kind != null ? RootType(kind) : Concrete(ft, named ?? owner.GetType()));
						f.SetValue(target, component);
						// A prefab is an asset of its own, filled from its top, unless one of its kind is being made above it.
						bool fresh = prefab && prefabsMaking.Add(component.GetType());
						SetSerializedDefaults(component, fresh ? 0 : depth + 1);
						if (fresh) prefabsMaking.Remove(component.GetType());
					}
				}
			string wired;
			for (var t = target.GetType(); target is MonoBehaviour && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (wiredEvents.TryGetValue(owner.transform.root.name + "/" + t.Name + "." + f.Name, out wired) || wiredEvents.TryGetValue(t.Name + "." + f.Name, out wired))
					{
						var slotted = f.GetValue(target);
						var events = slotted?.GetType().GetField(wired.Split('.')[0])?.GetValue(slotted) as System.Collections.IList;
						events?.Add(Activator.CreateInstance(events.GetType().GetGenericArguments()[0], target, wired.Split('.')[1]));
					}
		}

		static readonly HashSet<Type> prefabsMaking = new HashSet<Type>();

		/// <summary>The kind that heldKinds names for a slot of the screen's own, or of a base of it.</summary>
		static string ScreenKind(Type screen, string field)
		{
			string kind = null;
			for (var t = screen; t != null && !heldKinds.TryGetValue(t.Name + "." + field, out kind); t = t.BaseType) { }
			return kind;
		}

		internal static Type Concrete(Type abstractType, Type owner)
		{
			Func<Type, int> shared = t => Enumerable.Range(0, Math.Min(t.Name.Length, owner.Name.Length)).TakeWhile(i => t.Name[i] == owner.Name[i]).Count();
			return abstractType.Assembly.GetTypes().Where(t => abstractType.IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericType)
				.OrderByDescending(shared).ThenBy(t => t.Name, StringComparer.Ordinal).FirstOrDefault();
		}
	}

	public struct Scene
	{
		readonly int handle;
		internal Scene(int handle) { this.handle = handle; }
		public int buildIndex { get { return handle - 1; } }
		public bool IsValid() { return handle != 0; }
		public override int GetHashCode() { return handle; }
		public override bool Equals(object other) { return other is Scene s && s.handle == handle; }
		public static bool operator ==(Scene a, Scene b) { return a.handle == b.handle; }
		public static bool operator !=(Scene a, Scene b) { return a.handle != b.handle; }
	}

	public enum LoadSceneMode { Single = 0, Additive = 1 }
}
