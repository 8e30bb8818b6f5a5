using System.Collections;
using UnityEngine;

public partial class ChrBall : UIPartsBase
{
	/// <summary>
	/// 山越えジャンプ: _st から _ed へ跳び下がり、_post のコーナーポストへ跳び乗って、そこから _backSt へ跳び降りる.
	/// ポストから跳び降りる間が CONF_JUMPING. _backEd が _ed と違うときは最後に _backSt から _backEd へもう一跳びする.
	/// _time は一跳びの秒数、_height は跳びの高さ. 全て終わると CONF_READY.
	/// </summary>
	public void SetMountainJump(Vector2 _st, Vector2 _ed, Vector2 _backSt, Vector2 _backEd, NIKU_ENUMS.ROPEINF _post, float _time, float _height)
	{
		SetConf(CONF_STS.CONF_FADE);
		StartCoroutine(_MountainJump(_st, _ed, _backSt, _backEd, NIKU.PostPosList[(int)_post], _time, _height));
	}

	private IEnumerator _MountainJump(Vector2 _st, Vector2 _ed, Vector2 _backSt, Vector2 _backEd, Vector2 _postPos, float _time, float _height)
	{
		yield return StartCoroutine(_MountainJumpArc(_st, _ed, _time, _height));
		yield return StartCoroutine(_MountainJumpArc(_ed, _postPos, _time, _height));
		SetConf(CONF_STS.CONF_JUMPING);
		yield return StartCoroutine(_MountainJumpArc(_postPos, _backSt, _time, _height));
		if (_backEd != _ed)
		{
			yield return StartCoroutine(_MountainJumpArc(_backSt, _backEd, _time, _height));
		}
		SetConf(CONF_STS.CONF_READY);
	}

	// COMMONJUMP と同じ弧: 進み具合 0..1 を 0..180 度に当てた sin で高さを足す
	private IEnumerator _MountainJumpArc(Vector2 _from, Vector2 _to, float _time, float _height)
	{
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		{
			SetOffsetPos(new Vector2(0f, _height * Mathf.Sin(_t * Mathf.PI)));
			Vector2 _pos = Vector2.Lerp(_from, _to, _t);
			SeqBattle.SetCharaPosi(G_ObjIndex, new Vector3(_pos.x, _pos.y, G_Transform.localPosition.z));
		}, _time));
		SetOffsetPos(Vector2.zero);
	}
}
