/*
 * Cycles through a list of objects so that only one is active at a time, advancing every
 * waiwaiInterval seconds. The loop runs until StopWaiWai clears the shared flag, then deactivates
 * every object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 0219

public class SekoiKeriWaiWai : Beltelio.Scene.BaseScript
{

    /// <summary>
    /// ワイワイSprite配列
    /// </summary>
    [SerializeField]
    List<GameObject> waiwaiList;
    
    /// <summary>
    /// ワイワイ再生中判定フラグ
    /// </summary>
    bool isPlayingWaiWai;
          
    /// <summary>
    /// ワイワイアニメーションの再生間隔
    /// </summary>
    [SerializeField]
    float waiwaiInterval = 0.2f;

    public override void Init()
    {
        base.Init();
        // Clearing the flag here also ends any loop that is still running after its current wait.
        isPlayingWaiWai = false;
        foreach (var wai in waiwaiList)
        {
            wai.SetActive(false);
        }
    }
    
    [ContextMenu("PlayWaiWai")]
    void ContextPlayWaiWai()
    {
        StartCoroutine(PlayWaiWai());
    }
    
    public IEnumerator PlayWaiWai()
    {
        isPlayingWaiWai = true;
        
        int crrIndex = 0;
        // The flag is checked only after each wait, so hiding can lag StopWaiWai by up to one
        // interval.
        while (isPlayingWaiWai)
        {
            for (var i = 0; i < waiwaiList.Count; i++)
            {
                var act = false;
                if (i == crrIndex)
                {
                    act = true;
                }
                waiwaiList[i].SetActive(act);
            }
            
            yield return this.WaitForFixedSeconds(waiwaiInterval);
            
            // Advances and wraps; with three objects the active index goes 0, 1, 2, 0. An empty
            // list makes this integer modulo throw.
            crrIndex = ++crrIndex % waiwaiList.Count;
        }
        
        // Runs once the loop exits so that no object is left visible.
        foreach (var wai in waiwaiList)
        {
            wai.SetActive(false);
        }
    }
    
    [ContextMenu("StopWaiWai")]
    public void StopWaiWai()
    {
        isPlayingWaiWai = false;
    }
    
    

    
}
