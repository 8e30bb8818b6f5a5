/*
 * A clickable check box that shows or hides its mark to match its selected state and reports each
 * Select through SendMessage. When a radio root is set, selecting one box clears the display of
 * the other boxes that share that root.
 */
using UnityEngine;
using Beltelio.Scene;

/// <summary>
/// CheckBox単体で利用する場合はSelectedMarkに対象のGameObjectを指定し、ObjectReceiveMessageに対象のGameObject、FunctionNameに選択した際の関数名を登録する。
///
/// また、ラジオボタンとして利用する場合はグループを示すGameObjectをRadioButtonRootに指定する。
/// </summary>
[ExecuteInEditMode]
public class CheckBox : MonoBehaviour
{
	[SerializeField]
	public int id;

	[SerializeField]
	bool _isSelected;

	[SerializeField]
	GameObject selectedMark;

	[SerializeField]
	Transform radioButtonRoot;

	[SerializeField]
	GameObject objectReceiveMessage;

	[SerializeField]
	string functionName;
	
	private bool _isEnable = true;

	public void SetEnable(bool isEnable)
	{
		_isEnable = isEnable;
	}

	public bool IsSelected
	{
		get { return _isSelected; }
	}

	public void Select(bool isSelected)
	{
		// In a radio group a box can only be switched on here, so clicking one that is already
		// selected leaves it selected, and the message below still sends true.
		if (radioButtonRoot == null ||(radioButtonRoot != null && isSelected))
		{
			_isSelected = isSelected;
			Toggle();
		}
		
		if (radioButtonRoot != null && _isSelected)
		{
			var checkBoxes = radioButtonRoot.GetComponentsInChildren<CheckBox>(true);
			for (int i = 0, m = checkBoxes.Length; i < m; i++)
			{
				var checkbox = checkBoxes[i];
				// SetViewOnly changes siblings without sending their messages or running their
				// group pass, and boxes that share a parent but name another root are skipped.
				if (checkbox != this && checkbox.radioButtonRoot == this.radioButtonRoot) checkbox.SetViewOnly(false);
			}
		}

		if (objectReceiveMessage != null && !string.IsNullOrEmpty(functionName))
		{
			objectReceiveMessage.SendMessage(functionName, _isSelected);
		}
	}

	public void SetViewOnly(bool isSelected)
	{
		_isSelected = isSelected;
		Toggle();
	}

	private void Toggle()
	{
		if (selectedMark != null)
			selectedMark.SetActive(_isSelected);
	}

	private void OnClick()
	{
		if (_isEnable) Select(!_isSelected);
	}
}
