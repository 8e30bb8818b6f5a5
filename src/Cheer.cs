/*
 * Shows a left or right text object: Awake hides both, and SelectTextDisp activates one side,
 * which stays shown until another Awake.
 */
using UnityEngine;



public class Cheer : MonoBehaviour
{

    [SerializeField]
    GameObject LeftTextObj;

    [SerializeField]
    GameObject RightTextObj;


    void Awake()
    {
        Initialize();
    }

    private void Initialize()
    {
        LeftTextObj.SetActive(false);
        RightTextObj.SetActive(false);
    }

    public void SelectTextDisp(bool _leftFlg)
    {
        if (_leftFlg)
        {
            LeftTextObj.SetActive(true);
        }
        else
        {
            RightTextObj.SetActive(true);
        }
    }
}
