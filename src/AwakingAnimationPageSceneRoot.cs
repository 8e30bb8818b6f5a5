/*
 * Page scene root for the awakening animation: it casts the scene parameter to SceneParam and
 * keeps it, which carries a callback taking the awakened hero, and reports false for
 * isUnloadUnusedAssets.
 */
using System;
using UnityEngine;

public class AwakingAnimationPageSceneRoot : PageSceneRoot
{
  protected SceneParam sceneParam;

  public override bool isUnloadUnusedAssets
  {
    get { return false; }
  }

  public override void InitWithParam(System.Object sceneParam)
  {
    base.InitWithParam(sceneParam);

    // The cast throws InvalidCastException for any other type; a null parameter passes through as
    // null.
    this.sceneParam = (SceneParam)sceneParam;
  }

  public class SceneParam
  {
    public Action<Niku.Models.Data.PlayerHeroData> onAfterAwaking;

    public static SceneParam Create(Action<Niku.Models.Data.PlayerHeroData> onAfterAwaking)
    {
      return new SceneParam()
      {
        onAfterAwaking = onAfterAwaking,
      };
    }
  }
}
