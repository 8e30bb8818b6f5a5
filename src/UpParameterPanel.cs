/*
 * Writes a before and after value pair into one label; for example, SetParameter(50, 55) shows "50
 * → 55".
 */
using UnityEngine;

public class UpParameterPanel : Beltelio.Scene.BaseScript {
    [SerializeField]
    private UILabel parameterLabel;
    
    #region Function
   
    public void SetParameter(int beforeParam, int afterParam)
    {
        string paramText = beforeParam + " → " + afterParam;

        parameterLabel.text = paramText;
    }
    #endregion

}
