/*
 * Shows exactly one of two objects: the on object when isActive is true, the off object otherwise.
 */
using UnityEngine;

public class RoomButtonSwitcher : MonoBehaviour
{
    [SerializeField]
    private GameObject onButton;
    [SerializeField]
    private GameObject offButton;

    /// <summary>ボタンの切り替えアクション</summary>
    public void UpdateButton(bool isActive)
    {
        onButton.SetActive(isActive);
        offButton.SetActive(!isActive);
    }
}
