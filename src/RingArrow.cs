/*
 * Draws an NGUI sprite whose quads are tinted along a repeating orange-to-pink gradient that
 * scrolls over time. LateUpdate marks the widget changed each frame so it is refilled. Each OnFill
 * call advances a timer and, when the timer passes 1, shifts the gradient's start index.
 * SetCursorSpeed scales how fast the gradient moves.
 */
using UnityEngine;

public class RingArrow : UISprite
{
  private float CursolSpeedWork;

  private float CursolSpeed = 1.0f;

  private int CursolStartIX;

  private const float BASE_ANM_SPEED = 32.0f;
  private const int COL_TILE_COUNT = 32;
  private const int COL_CHG_LEVEL = 16;
  private const float COL_VAL_ORE_R = 255f;
  private const float COL_VAL_ORE_G = 180f;
  private const float COL_VAL_ORE_B = 0f;
  private const float COL_VAL_PIN_R = 225f;
  private const float COL_VAL_PIN_G = 0f;
  private const float COL_VAL_PIN_B = 175f;


  protected override void OnStart()
  {
    base.OnStart();
  }

  public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
  {
    // 親関数呼び出し
    base.OnFill(verts, uvs, cols);

    // 経過時間を比較
    if ((this.CursolSpeedWork += Time.deltaTime * BASE_ANM_SPEED * this.CursolSpeed) > 1.0)
    {
      // 次コマへ
      this.CursolSpeedWork = 0;
      // Below speed 1 the pattern steps by one quad but less often. At 1 and above it steps by the
      // whole part of the speed: 2.7 gives 2. A speed of zero or below never passes the threshold,
      // so the pattern holds still.
      if (this.CursolSpeed < 1.0f) this.CursolStartIX++;
      else this.CursolStartIX += (int)this.CursolSpeed;
    }

    // カラーのテーブル作成
    {
      // Each quad has four vertex colours, and all four get the same colour. Quad i uses index
      // CursolStartIX + i, so neighbouring quads are one gradient step apart.
      int iLoop = cols.size / 4, loop2;
      Color temp_col;
      for (int i = 0; i < iLoop; i++)
      {
        // 使用するカラーを取得
        temp_col = this.GetIxToColor(this.CursolStartIX + i);

        // 個別カラー設定
        for (loop2 = 0; loop2 < 4; loop2++)
        {
          // 指定されたカラーに変更
          cols[(i * 4) + loop2] = temp_col;
        }
      }
    }
  }

  private void LateUpdate()
  {
    // 更新処理
    this.MarkAsChanged();
  }

  public void SetCursorSpeed(float _speed)
  {
    this.CursolSpeed = _speed;
  }

  /// <summary>
  /// 色取得
  /// </summary>
  /// <param name="_colix">インデックス</param>
  /// <returns>カラー</returns>
  private Color GetIxToColor(int _colix)
  {
    // カラーのインデックスを取得
    int ix = _colix % COL_TILE_COUNT;

    Color temp_col;

    // A 32-step cycle: 0 is orange (255,180,0), 16 is pink (225,0,175), and the steps in between
    // blend linearly there and back. Every channel is divided by 255.
    if (ix == 0)
    {
      temp_col = new Color(COL_VAL_ORE_R / COL_VAL_ORE_R, COL_VAL_ORE_G / COL_VAL_ORE_R, COL_VAL_ORE_B / COL_VAL_ORE_R);
    }
    else if (ix == COL_CHG_LEVEL)
    {
      temp_col = new Color(COL_VAL_PIN_R / COL_VAL_ORE_R, COL_VAL_PIN_G / COL_VAL_ORE_R, COL_VAL_PIN_B / COL_VAL_ORE_R);
    }
    else
    {
      float rate;
      if (ix < COL_CHG_LEVEL)
      {
        rate = ix / (float)COL_CHG_LEVEL;
        // Example: ix 8 gives rate 0.5, so R = 240/255 ≈ 0.94, G = 90/255 ≈ 0.35, B = 87.5/255 ≈
        // 0.34.
        temp_col = new Color((COL_VAL_ORE_R + ((COL_VAL_PIN_R - COL_VAL_ORE_R) * rate)) / COL_VAL_ORE_R, (COL_VAL_ORE_G + (-COL_VAL_ORE_G * rate)) / COL_VAL_ORE_R, (COL_VAL_ORE_B + (COL_VAL_PIN_B * rate)) / COL_VAL_ORE_R);
      }
      else
      {
        rate = (ix - COL_CHG_LEVEL) / (float)COL_CHG_LEVEL;
        temp_col = new Color((COL_VAL_PIN_R + ((COL_VAL_ORE_R - COL_VAL_PIN_R) * rate)) / COL_VAL_ORE_R, (COL_VAL_ORE_B + (COL_VAL_ORE_G * rate)) / COL_VAL_ORE_R, (COL_VAL_PIN_B + (-COL_VAL_PIN_B * rate)) / COL_VAL_ORE_R);
      }
    }
    return temp_col;
  }
}
