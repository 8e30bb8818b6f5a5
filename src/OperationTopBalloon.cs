/*
 * Shows one of three fixed lines in the label, chosen at random but never the same index twice in
 * a row; the last index is static, so this holds across instances.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class OperationTopBalloon : MonoBehaviour {

	[SerializeField]
	private UILabel balloonLabel;

	private readonly List<string> textList = new List<string>(){"ワシは超人専門医\nドクター・ボンベ！","ワシは気に入った\n超人の手術しかせん！","時間がないんじゃ...\nわしには...もう"};

	private static int currentTextIndex = -1;

	public void RandomText() {
		var indexs = new List<int>();
		for (int i = 0; i < textList.Count; i++) {
			indexs.Add(i);
		}
		indexs.Remove(currentTextIndex);
		currentTextIndex = indexs[UnityEngine.Random.Range(0,indexs.Count)];
	

		balloonLabel.text = textList[currentTextIndex].ToString();
	}
}
