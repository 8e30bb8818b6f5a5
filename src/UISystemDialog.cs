/*
 * Shows one modal message dialog with OK, Yes/No or no buttons, and queues further requests so
 * they appear one after another. OpenDialog copies a request into the current fields and starts
 * OnOpenUI through UIManager only when no dialog is open and the queue holds just that request;
 * otherwise the request waits in dialog_list, with its text in dialog_code to reject duplicates. A
 * button handler reports the pressed button to the callback and, if ctrlClose is set, calls
 * CloseDialog. CloseDialog swaps in the next queued request without a fade or, when the queue is
 * empty, fades the window out. windowStatus tracks the wait, open, select and close phases.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;


//ダイアログ構造体
public class DialogData
{
	/// <summary>
	/// MENU_OK or MENU_YESNO; dispButtonType hides every button for any other value.
	/// </summary>
	public int dispType;//ボタンの種類
	public string strMsg;//メッセージ
	public string strMsgYes;//Yesメッセージ
	public string strMsgNo;//Noメッセージ
	public string strMsgOK;//OKメッセージ
	public DialogCallBack callBack;//コールバック
	/// <summary>
	/// True gives the background panel alpha 0.5, and false makes it fully opaque.
	/// </summary>
	public bool dispGrey;//背景をグレーにするか
	/// <summary>
	/// When false, a button press only fires the callback, and the caller must call CloseDialog
	/// itself.
	/// </summary>
	public bool ctrlClose;//close処理を自動で行うか
}

public class UISystemDialog : UIBase
{
	/// <summary>
	/// Passed to OpenDialog as _type; dispButtonType matches them by their literal values 0 and 1.
	/// </summary>
	public const int MENU_OK = 0;
	public const int MENU_YESNO = 1;
	public const int MENU_NONE = 2;

	/// <summary>
	/// Passed as the second argument of DialogCallBack to say which button was pressed.
	/// </summary>
	public const int BUTTON_NONE = 0;
	public const int BUTTON_OK = 1;
	public const int BUTTON_YES = 2;
	public const int BUTTON_NO = 3;

	/// <summary>
	/// Values of windowStatus. OnCloseUI watches for WINDOW_OPEN so it can abandon its fade-out.
	/// </summary>
	public const int WINDOW_WAIT = 0;
	public const int WINDOW_OPEN = 1;
	public const int WINDOW_SELECT = 2;
	public const int WINDOW_CLOSE = 3;

	//--------------------------------
	//  Transform
	//--------------------------------
	Transform _Transform;

	UILabel txtMsg;
	GameObject ButtonYes;
	GameObject ButtonNo;
	GameObject ButtonOK;
	UISprite GreyPanel;

	int windowStatus = 0;

	//UI情報（コール割り込み防止の為外からセットできるようにする）
	int dispType;
	/// <summary>
	/// strMsg holds the message now shown and also serves as a duplicate check in OpenDialog; it is
	/// set to null when the dialog finishes.
	/// </summary>
	string strMsg;
	DialogCallBack callBack;
	bool dispGrey;

	//同時AddDialog防止用
	System.Collections.Generic.Dictionary<string, int> dialog_code = new System.Collections.Generic.Dictionary<string, int>();
	/// <summary>
	/// Pending requests in first-in, first-out order, while dialog_code holds the same message
	/// texts so an already queued message is found quickly.
	/// </summary>
	System.Collections.Generic.Queue<DialogData> dialog_list = new System.Collections.Generic.Queue<DialogData>();

	bool ctrlClose = true;

	#region MonoBehaviour

	protected override void Awake()
	{
		base.Awake();

		//--------------------------------
		//  Componentを取得
		//--------------------------------
		_Transform = transform;

		txtMsg = _Transform.FindChild("Layer1/Message/Label").GetComponent<UILabel>();
		ButtonYes = _Transform.FindChild("Layer1/ButtonYes").gameObject;
		ButtonNo = _Transform.FindChild("Layer1/ButtonNo").gameObject;
		ButtonOK = _Transform.FindChild("Layer1/ButtonOK").gameObject;
		GreyPanel = _Transform.FindChild("BackGround").GetComponent<UISprite>();
		// The background starts fully transparent until OnOpenUI sets its alpha from dispGrey.
		Color color = GreyPanel.color;
		color.a = 0f ;
		GreyPanel.color = color;

		windowStatus = WINDOW_WAIT;
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
	}

	protected override void LateUpdate()
	{
	}

	protected override void OnEnable()
	{
	}
	protected override void OnDisable()
	{
	}

	protected override void OnDestroy()
	{
	}

	#endregion

	public override void Hide()
	{
		base.Hide();
	}
	public override void Show()
	{
		base.Show();
	}

	public override IEnumerator OnOpenUI()
	{
		windowStatus = WINDOW_OPEN;
		// Masks other buttons and flags a dialog as open for the whole time the window is up.
		UIManager.ButtonMask(true);
		UIManager.isOpenDialog = true;

		//開始時に自身を描画状態に。
		Show();
		dispButtonType(dispType);
		dispMessage(strMsg);

		// Resets the button captions to YES, NO and OK on every open, so captions set before
		// opening are overwritten.
		ChangeButtonMessage();

		//グレーパネルの透明度設定
		Color pColor = GreyPanel.color;
		if(dispGrey)
		{
			pColor.a = 0.5f;
		}
		else
		{
			pColor.a = 1f;
		}
		GreyPanel.color = pColor;

		//ここからフェードイン
		g_Panel.alpha = 0.0f;
		// Fades in over 0.5 s: each frame adds deltaTime/0.5, which is about 0.033 at 60 fps, or
		// roughly 30 frames. The clamp makes the exact != 1 test end.
		while (g_Panel.alpha != 1.0f)
		{
			g_Panel.alpha += Time.deltaTime / 0.5f;
			if (g_Panel.alpha > 1.0f)
			{
				g_Panel.alpha = 1.0f;
			}
			yield return null;
		}
		// Selection is allowed only after the fade-in has completed.
		windowStatus = WINDOW_SELECT;
	}
	public override IEnumerator OnCloseUI()
	{
		windowStatus = WINDOW_CLOSE;

		//フェードアウト処理
		g_Panel.alpha = 1.0f;
		while (g_Panel.alpha != 0.0f)
		{
			g_Panel.alpha -= Time.deltaTime / 0.5f;
			if (g_Panel.alpha < 0.0f)
			{
				g_Panel.alpha = 0.0f;
			}
			// If a new open sets WINDOW_OPEN during the fade-out, this coroutine stops without
			// hiding or clearing state and leaves the new open in control.
			if(windowStatus == WINDOW_OPEN)
			{
				yield break;
			}
			yield return null;
		}
		strMsg = null;
		callBack = null;
		Hide();
		UIManager.isOpenDialog = false;
		UIManager.ButtonMask(false);
		windowStatus = WINDOW_WAIT;

	}


	public void OpenDialog(int _type, string _msg, DialogCallBack _callback=null, bool _grey = true, bool _ctrlClose = true)
	{
		// Rejects a message that is already queued or currently shown, which also keeps the Add
		// below from throwing on a duplicate key. A null _msg makes ContainsKey throw.
		if(dialog_code.ContainsKey(_msg) == true || strMsg == _msg)
		{
			return;
		}

		DialogData datas = new DialogData();
		datas.dispType = _type;
		datas.strMsg = _msg;
		datas.callBack = _callback;
		datas.dispGrey = _grey;
		datas.ctrlClose = _ctrlClose;
		dialog_list.Enqueue(datas);
		dialog_code.Add(datas.strMsg, dialog_code.Count);
		// Opens at once only when no dialog is flagged open and this request is alone in the
		// queue; otherwise it waits for CloseDialog to take it through StackOpenDialog.
		if(UIManager.isOpenDialog == false && dialog_list.Count == 1)
		{
			datas = dialog_list.Dequeue();
			dialog_code.Remove(datas.strMsg);
			dispType = datas.dispType;
			strMsg = datas.strMsg;
			callBack = datas.callBack;
			dispGrey = datas.dispGrey;
			ctrlClose = datas.ctrlClose;
			dialog_list.TrimExcess();

			UIManager.SetCoroutine(OnOpenUI());
		}
	}


	/// <summary>
	/// ダイアログのボタンテキストを変更する
	/// </summary>
	public void ChangeButtonMessage(string yes_msg = "YES", string no_msg = "NO", string ok_msg = "OK")
	{
		UILabel lbl = ButtonYes.GetComponentInChildren<UILabel>();
		if (lbl)
		{
			lbl.text = yes_msg;
		}
		lbl = ButtonNo.GetComponentInChildren<UILabel>();
		if (lbl)
		{
			lbl.text = no_msg;
		}
		lbl = ButtonOK.GetComponentInChildren<UILabel>();
		if (lbl)
		{
			lbl.text = ok_msg;
		}
	}

	private bool StackOpenDialog()
	{
		if(dialog_list.Count > 0)
		{
			DialogData datas = dialog_list.Dequeue();
			dialog_code.Remove(datas.strMsg);
			dispType = datas.dispType;
			strMsg = datas.strMsg;
			callBack = datas.callBack;
			dispGrey = datas.dispGrey;
			ctrlClose = datas.ctrlClose;
			dialog_list.TrimExcess();

			// With no dialog open, the window opens fully with its fade; with one already open,
			// only the buttons, text and background change, and the captions are not reset.
			if(UIManager.isOpenDialog == false)//ダイアログが開いてなかったら開く
			{
				UIManager.SetCoroutine(OnOpenUI());
			}
			//開いていたら群を更新させる
			else
			{
				dispButtonType(dispType);
				dispMessage(strMsg);

				//グレーパネルの透明度設定
				Color pColor = GreyPanel.color;
				if(dispGrey)
				{
					pColor.a = 0.5f;
				}
				else
				{
					pColor.a = 1f;
				}
				GreyPanel.color = pColor;
			}
			return true;
		}

		//リスト0なので終了処理
		UIManager.isOpenDialog = false;
		strMsg = null;
		callBack = null;

		return false;
	}

	public void CloseDialog()
	{
		if(StackOpenDialog() == false)
		{
			UIManager.SetCoroutine(OnCloseUI());
		}
	}


	private void dispButtonType(int type)
	{
		switch (type)
		{
			// Literal cases 0 and 1 correspond to MENU_OK and MENU_YESNO.
			case 0://OK
				ButtonYes.SetActive(false);
				ButtonNo.SetActive(false);
				ButtonOK.SetActive(true);
				break;
			case 1://YesNo
				ButtonYes.SetActive(true);
				ButtonNo.SetActive(true);
				ButtonOK.SetActive(false);
				break;
			default:
				ButtonYes.SetActive(false);
				ButtonNo.SetActive(false);
				ButtonOK.SetActive(false);
				break;
		}
	}

	private void dispMessage(string msg)
	{
		txtMsg.text = msg;
	}


	//ボタン登録系

	private void OnClickButtonOKNo()
	{
		// Handler for the OK button, which reports BUTTON_OK.
		if(callBack != null)
		{
			callBack(this,UISystemDialog.BUTTON_OK);
		}
		// With ctrlClose false, the dialog stays up until the caller closes it.
		if (ctrlClose == true)
		{
			CloseDialog();
		}
	}

	private void OnClickButtonYesNo()
	{
		if(callBack != null)
		{
			callBack(this,UISystemDialog.BUTTON_YES);
		}
		if (ctrlClose == true)
		{
			CloseDialog();
		}
	}

	private void OnClickButtonNoNo()
	{
		if(callBack != null)
		{
			callBack(this,UISystemDialog.BUTTON_NO);
		}
		if (ctrlClose == true)
		{
			CloseDialog();
		}
	}
}
