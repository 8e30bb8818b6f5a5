/*
 * Sets every child UISprite to a capsule sprite name so the capsules shown follow a weighted mix
 * chosen by the gacha's effect type. Awake builds one weight table per effect type, and
 * SetGachaType spreads the shuffled sprites across a table's keys in proportion to their weights.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Niku.Models.Data;

/// <summary>
/// カプセル
/// </summary>
public class CapsuleChanger : MonoBehaviour {
	
	// 変数
	private List<UISprite> _sprites;
	private List<Dictionary<string, int>> _rates;

	// Unityコールバック

	private void Awake() {
		// Lets SetGachaType call Awake first without rebuilding the lists when Unity calls it
		// later.
		if (_sprites != null) return;

		_sprites = new List<UISprite>(GetComponentsInChildren<UISprite>(true));
		_rates = new List<Dictionary<string, int>>();
		_rates.Add(new Dictionary<string, int>(){ {"capsule_1_1", 25}, {"capsule_1_2", 20}, {"capsule_1_3", 10}, {"capsule_1_4", 2}, {"capsule_1_5", 1}
									            , {"capsule_2_3", 10}, {"capsule_2_4", 5}, {"capsule_3_3", 15}, {"capsule_3_4", 10}, {"capsule_3_5", 2}
		});
		_rates.Add(new Dictionary<string, int>(){ {"capsule_1_3", 10}, {"capsule_1_4", 5}, {"capsule_1_5", 2}
									            , {"capsule_2_3", 25}, {"capsule_2_4", 15}
									            , {"capsule_3_3", 25}, {"capsule_3_4", 15}, {"capsule_3_5", 3}
		});
		_rates.Add(new Dictionary<string, int>(){ {"capsule_1_3", 60}, {"capsule_1_4", 30}, {"capsule_1_5", 10}
		});
		_rates.Add(new Dictionary<string, int>(){ {"capsule_1_4", 90}, {"capsule_1_5", 10}
		});
		_rates.Add(new Dictionary<string, int>(){ {"capsule_1_5", 100}
		});
	}
	
	// メソッド

	public void SetGachaType(GachaData gacha) {
		if (_sprites == null) Awake();
		_sprites.Shuffle(false);
		// effectType 1 to 5 selects a table; any other value is out of range for the list.
		var rates = _rates[gacha.effectType - 1];
		var increment = 0;
		rates.ForEach(pair => increment += pair.Value);
		var spriteIndex = 0;
		var index = 0;
		var defaultName = string.Empty;
		foreach(var key in rates.Keys) {
			defaultName = key;
			index += rates[key] * _sprites.Count;
			// A key takes a sprite while its accumulated share exceeds half a sprite; e.g. weights
			// 90 and 10 with 10 sprites give index 900, so nine sprites for the first key, then
			// 100, so one for the second.
			while (index > (increment / 2) && spriteIndex < _sprites.Count) {
				_sprites[spriteIndex++].spriteName = key;
				index -= increment;
			}
		}
		// Sprites still unassigned after every key take the last key handed out.
		for (var i = spriteIndex; i < _sprites.Count; ++i) {
			_sprites[i].spriteName = defaultName;
		}
	} // func SetGachaType();

	
}; // class CapsuleChanger
