/*
 * Shows one numbered text object on the left or right side. Awake hides every object in both
 * serialized lists, and SelectTextDisp then activates the entry at the given index in the chosen
 * list.
 */
using System.Collections.Generic;

using UnityEngine;



public class ApacheRoar : MonoBehaviour
{
    [SerializeField]
    List<GameObject> LeftTextObjectList;

    [SerializeField]
    List<GameObject> RightTextObjectList;


    void Awake()
    {
        this.Initialize();
    }

    private void Initialize()
    {
        foreach (GameObject _obj in LeftTextObjectList)
        {
            _obj.SetActive(false);
        }

        foreach (GameObject _obj in RightTextObjectList)
        {
            _obj.SetActive(false);
        }
    }

    public void SelectTextDisp(int _textNum, bool _leftFlg)
    {
        if (_leftFlg)
        {
            // Only the upper bound is checked, so an index at or past Count does nothing; for
            // example, index 3 with three entries is ignored.
            if (LeftTextObjectList.Count > _textNum)
            {
                LeftTextObjectList[_textNum].SetActive(true);
            }
        }
        else
        {
            if (RightTextObjectList.Count > _textNum)
            {
                RightTextObjectList[_textNum].SetActive(true);
            }
        }
    }
}
