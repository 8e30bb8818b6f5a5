/*
 * Each frame sets this object's local rotation to the negative of the object given to
 * SetChrBaseObj, which must be called before the first Update.
 */
using UnityEngine;
using Holoville.HOTween;

public class DefendBuzzSaw : MonoBehaviour
{
  GameObject rotatingObj;

  #region PUBLIC METHOD

  public void SetChrBaseObj(GameObject baseObj)
  {
    rotatingObj = baseObj;
  }
  #endregion PUBLIC

  // Update is called once per frame
  void Update()
  {
    transform.localEulerAngles = -rotatingObj.transform.localEulerAngles;
  }
} // DefendBuzzSaw
