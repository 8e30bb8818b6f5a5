/*
 * Inspector entry titled SceneManager that shows the singleton's debug info text.
 */
using UnityEngine;
using Beltelio;

public class SceneManagerInspector : NikuDataInspector
{
  public override string title
  {
    get { return "SceneManager"; }
  }

  public override string configText
  {
    get { return Singleton<SceneManager>.Instance.GetDebugInfoText(); }
  }
}
