/*
 * Makes a sprite pulse white. It clones the sprite as a child, gives the clone a whitening shader
 * through UISpriteChangeShader, and tweens the clone's alpha between 0 and whitePercentage forever
 * with a HOTween yoyo loop. Without tweenGroupName each instance tweens its own clone. With a
 * name, instances share one TweenGroup in the static TweenGroups dictionary: its alpha is tweened
 * once and copied to each member's clone in LateUpdate, so they blink in step. The group counts
 * members and is killed and removed when the last one stops, which OnDestroy also triggers.
 */
using System.Collections.Generic;
using UnityEngine;
using At.Pkgs.Logging;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class WhiteFlickeringEffect : MonoBehaviour
{
  public class TweenGroup
  {
    public Tweener tweener;
    /// <summary>
    /// The tween writes this field, and every member copies it to its clone in LateUpdate.
    /// </summary>
    public float alpha;
    /// <summary>
    /// Number of started instances sharing this group. The shared tween is killed only when it
    /// drops to 0.
    /// </summary>
    public int member;
  }

  /// <summary>
  /// Static, so groups with the same name are shared by every instance in every scene until their
  /// last member stops.
  /// </summary>
  private static Dictionary<string, TweenGroup> TweenGroups = new Dictionary<string, TweenGroup>();
  private UISprite flickerTarget;
  private UISprite flickeringObject;
  private UISpriteChangeShader shaderChanger;

  [SerializeField]
  private bool startImmidiately;
  [SerializeField]
  private string tweenGroupName;
  [SerializeField]
  private int flickerDepthOffset = 1;
  [SerializeField]
  private float flickeringDuration = 1.0f;
  [SerializeField]
  private float whitePercentage = 1.0f;

  /// <summary>
  /// 自分自身が持っているUISpriteに対してUnlit/Transparent Colored - Whiteを設定する。
  /// </summary>
  protected virtual string ShaderName
  {
    get
    {
      return "Unlit/Transparent Colored - White";
    }
  }

  /// <summary>
  ///	点滅エフェクトを行うスプライトの名前
  /// </summary>
  public string spriteName
  {
    set
    {
      // Changes both the clone and the original, so the white overlay keeps matching the sprite;
      // MakePixelPerfect resizes each to the new sprite's native size.
      if (flickeringObject != null)
      {
        flickeringObject.spriteName = value;
        flickeringObject.MakePixelPerfect();
      }
      if (flickerTarget != null)
      {
        flickerTarget.spriteName = value;
        flickerTarget.MakePixelPerfect();
      }
    }
  }

  /// <summary>
  /// 点滅エフェクトされるスプライトの色
  /// </summary>
  public Color flickeringColor
  {
    set
    {
      if (flickeringObject != null)
      {
        // Only the overlay clone is tinted; the original sprite keeps its colour.
        flickeringObject.color = value;
      }
    }
  }

  private void Awake()
  {
    // The sprite on this same object is the one that gets cloned and matched, so one is needed
    // before StartFlickeringEffect runs.
    flickerTarget = GetComponent<UISprite>();
  }

  private void Start()
  {
    if (startImmidiately == true)
    {
      StartFlickeringEffect();
    }
  }

  public void StartFlickeringEffect()
  {
    if (flickeringObject == null)
    {
      // ベースになる白くするスプライトを準備
      flickeringObject = NGUITools.AddChild(flickerTarget.cachedGameObject, flickerTarget.cachedGameObject).GetComponent<UISprite>();
      // The clone is copied from this GameObject and so carries this component too. Removing it
      // keeps the copy from running an effect of its own.
      Destroy(flickeringObject.GetComponent<WhiteFlickeringEffect>());
    }
    else
    {
      // A second start while a clone exists does nothing, so an instance adds itself to a group's
      // member count only once.
      return;
    }

    // エフェクト用のスプライトの座標や深度などを整える
    flickeringObject.cachedTransform.Identify();
    flickeringObject.width = flickerTarget.width;
    flickeringObject.height = flickerTarget.height;
    flickeringObject.depth = flickerTarget.depth;
    flickeringObject.spriteName = flickerTarget.spriteName;
    flickeringObject.color = Color.white;
    // The clone starts fully transparent, and the tween brings it up towards whitePercentage.
    flickeringObject.alpha = 0.0f;

    // スプライトを白くするシェーダーを適用する
    shaderChanger = flickeringObject.GetComponent<UISpriteChangeShader>();
    if (null == shaderChanger)
    {
      shaderChanger = flickeringObject.gameObject.AddComponent<UISpriteChangeShader>();
    }

    if (shaderChanger != null)
    {
      shaderChanger.Format();
      shaderChanger.Init(flickeringObject, ShaderName, null, flickerDepthOffset);
    }
    shaderChanger.clonedSprite.MakePixelPerfect();

    // グループ名指定がない場合は個別にアニメーションを行う
    if (string.IsNullOrEmpty(tweenGroupName))
    {
      HOTween.To(flickeringObject, flickeringDuration, new TweenParms().Prop("alpha", whitePercentage).Loops(-1, LoopType.Yoyo));
      // The tween drives the clone directly, so LateUpdate is switched off.
      enabled = false;
    }
    // グループ名指定がある場合はグループアニメーションを行う
    else
    {
      if (!TweenGroups.ContainsKey(tweenGroupName))
      {
        TweenGroup tweenGroup = new TweenGroup();
        // The group's tween uses the flickeringDuration and whitePercentage of whichever instance
        // creates the group; later members' settings for the same name have no effect.
        tweenGroup.tweener = HOTween.To(tweenGroup, flickeringDuration, new TweenParms().Prop("alpha", whitePercentage).Loops(-1, LoopType.Yoyo));

        TweenGroups.Add(tweenGroupName, tweenGroup);
      }
      // Example: two sprites with the same group name raise member to 2. Stopping one leaves 1
      // with the tween still running, and stopping the second kills and removes the group.
      TweenGroups[tweenGroupName].member += 1;

      enabled = true;
    }
  }

  public void StopFlickeringEffect()
  {
    if (flickeringObject != null)
    {
      // グループ名指定がない場合は個別に停止
      if (string.IsNullOrEmpty(tweenGroupName))
      {
        HOTween.Kill(flickeringObject);
      }
      // グループ名指定がある場合はグループ解除して、メンバー数が0になったら停止
      else if (TweenGroups.ContainsKey(tweenGroupName))
      {
        var tweenGroup = TweenGroups[tweenGroupName];
        tweenGroup.member -= 1;

        if (tweenGroup.member == 0)
        {
          tweenGroup.tweener.Kill();
          TweenGroups.Remove(tweenGroupName);
        }
      }

      // After the clone is destroyed it compares equal to null, so a later stop or OnDestroy skips
      // this block and does not decrement the group again. A later start builds a new clone.
      Destroy(flickeringObject.cachedGameObject);
    }
    enabled = false;
  }

  private void OnDestroy()
  {
    StopFlickeringEffect();
  }

  public void LateUpdate()
  {
    if (flickeringObject != null && TweenGroups.ContainsKey(tweenGroupName))
    {
      // Copies the shared group alpha every frame after Update, which keeps all members in step.
      flickeringObject.alpha = TweenGroups[tweenGroupName].alpha;
    }
  }
}
