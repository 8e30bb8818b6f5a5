/*
 * Sizes this object's widget from a UITable's column and row counts. Each enabled axis gets count
 * × ratio + inverseRatio ÷ count + offset, capped by max when max is positive and raised to min.
 * The table is repositioned after each resize.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// テーブルをリポジションなどした時に、テーブルの現在の行/列数に併せてリサイズします。
/// </summary>
[ExecuteInEditMode]
public class RelativeScaleToTable : MonoBehaviour {
	
	[System.Serializable]
	public class ScaleSetting {
		public bool enable;
		public float inverseRatio;
		public float offset;
		public float max;
		public float ratio = 1;
		public float min = 1;
	}
	
	/// <summary>
	/// 依存するテーブル
	/// </summary>
	public UITable targetTable;
	/// <summary>
	/// テーブルの列数に依存するスケール設定
	/// </summary>
	public ScaleSetting xByColumns;
	/// <summary>
	/// テーブルの行数に依存するスケール設定
	/// </summary>
	public ScaleSetting yByRows;
	/// <summary>
	/// 依存するテーブルの行/列は動的に変化しないので、毎フレーム処理を行いません
	/// </summary>
	public bool runOnlyOnce;

	UIWidget widget; 

	void Start () {
		widget = GetComponent<UIWidget>();
	}

	public void Update () {
		Resize();

		// With runOnlyOnce set, the component removes itself after its first resize in play mode;
		// in edit mode it keeps running.
		if(runOnlyOnce && Application.isPlaying) {
			Destroy(this);
		}
	}
	
	public void Resize() {
		if (targetTable != null && widget != null) {
			if (xByColumns.enable || yByRows.enable) {
				int children = targetTable.children.Count;
				// Zero columns puts all children in a single row.
				int columns = targetTable.columns == 0 ? children : targetTable.columns;
				// Rows round up: 5 children in 2 columns give 3 rows.
				List<int> columnsAndRows = new List<int>{ columns, columns == 0 ? 0 : (children + columns - 1) / columns };
				List<ScaleSetting> settings = new List<ScaleSetting>{ xByColumns, yByRows };
				
				List<float> length = new List<float>{ widget.width, widget.height };
				
				for( int i=0; i<2; i++ ){
					if(settings[i].enable){
						// Example: 3 rows with ratio 100, inverseRatio 0 and offset 10 give a
						// height of 310. Min is applied after max, so min wins if the two
						// conflict.
						length[i] = 
							columnsAndRows[i] * settings[i].ratio
							+ (columnsAndRows[i] == 0 ? 0 : settings[i].inverseRatio / columnsAndRows[i])
							+ settings[i].offset;
						if (settings[i].max > 0 && length[i] > settings[i].max) {
							length[i] = settings[i].max;
						}
						if (length[i] < settings[i].min) {
							length[i] = settings[i].min;
						}
					}
				}
				// The cast truncates fractional sizes.
				widget.width = (int)length[0];
				widget.height = (int)length[1];
				
				targetTable.Reposition();
			}
		}
	}
	
}
