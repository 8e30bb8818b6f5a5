/*
 * Maps each key to a list of values, creating the list on the first Add for that key and removing
 * the whole list at once.
 */
using System.Collections.Generic;

/// <summary>複数の値を持つDictionaryクラス</summary>
public sealed class MultiDictionary<Key, Value> {
    // 値はList
    private Dictionary<Key, List<Value>> d = new Dictionary<Key, List<Value>>();

    public MultiDictionary() {}

    /// <summary>コピーコンストラクタ</summary>
    public MultiDictionary(MultiDictionary<Key, Value> dict) {
        // The outer dictionary is new but the value lists are shared, so Add on an existing key of
        // the copy also changes the original.
        d = new Dictionary<Key, List<Value>>(dict.d);
    }

    /// <summary>キーからそのキーにひもづけられた値を全て取得</summary>
    public List<Value> this[Key k] {
        // Returns null for an unknown key; otherwise returns the live stored list, so edits to it
        // change this collection.
        get { return d.ContainsKey(k) ? d[k] : null; }
    }

    /// <summary>キーと値を追加</summary>
    public void Add(Key k, Value v) {
        if (d.ContainsKey(k)) { // すでにキーが追加されていれば、追加
            d[k].Add(v);
        } else { // キーが新規追加なら、ペア(キー, 値)をそのまま追加
            List<Value> tmp = new List<Value>();
            tmp.Add(v);
            d.Add(k, tmp);
        }
    }

    /// <summary>キーから追加された値を全て削除</summary>
    public bool Remove(Key k) {
        if (d.ContainsKey(k)) {
			// Drops every value for the key in one step.
			return d.Remove(k);
        }
        return false;
    }

    /// <summary>キーが含まれているか確認</summary>
    public bool ContainsKey(Key k) {
		return d.ContainsKey(k);
    }

    /// <summary>コレクションを巡回するにはこのメソッドを使う</summary>
    public IEnumerator<KeyValuePair<Key, List<Value>>> GetEnumerator() {
        // Yields the stored pairs directly; changing the collection during enumeration makes the
        // underlying Dictionary enumerator throw.
        foreach (KeyValuePair<Key, List<Value>> pair in d) {
            yield return pair;
        }
    }

    /// <summary>すべてのキーを取得</summary>
    public Dictionary<Key, List<Value>>.KeyCollection Keys {
        get { return d.Keys; }
    }

    /// <summary>すべての値を取得</summary>
    public Dictionary<Key, List<Value>>.ValueCollection Values {
        get { return d.Values; }
    }

    /// <summary>すべての要素を削除</summary>
    public void Clear() {
        d.Clear();
    }

    /// <summary>データの数を取得</summary>
    public int Count {
        // Counts keys, not values: two values under one key count as 1.
        get { return d.Count; }
    }
}
