/*
 * Describes one step gacha: its step type and a step-number map that ties each step to a gacha.
 * stepGachas turns the map into a cached gacha list. currentMapData and currentGachaData pick the
 * map entry whose step number equals nextStepNumber. Both stepGachas and currentGachaData copy the
 * entry's gachaStepId onto the gacha they hand out.
 */
using System;
using System.Collections.Generic;
using Beltelio;
using UnityEngine;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    [Serializable]
    public class GachaStepDetailData : GachaStepDetailDataGenerated
    {
        public enum StepTypeEnum {
            None = 0,
            Loop = 1,
            Continue = 2,
        }

        /// <summary>
        /// For beginner code, parsing helper
        /// </summary>
        /// <value>The type enum.</value>
        public GachaStepDetailData.StepTypeEnum typeEnum
        {
            get { return (GachaStepDetailData.StepTypeEnum)type; }
        }

        List<GachaData> _stepGachas;

        public List<GachaData> stepGachas
        {
            get
            {
                if (_stepGachas == null)
                {
                    _stepGachas = new List<GachaData>();

                    // Cached after the first read, so later changes to stepNumberMap are not
                    // picked up.
                    List<GachaStepNumberMapData> listOfSteps = stepNumberMap;
                    for (int i = 0; i < listOfSteps.Count; i++)
                    {
                        // Set gacha step id
                        listOfSteps[i].gacha.gachaStepId = listOfSteps[i].gachaStepId;
                        _stepGachas.Add(listOfSteps[i].gacha);
                    }
                }
                return _stepGachas;
            }
        }

        /// <summary>
        /// 回す予定のガチャじゃない可能性あり
        /// </summary>
        /// <value>The total steps.</value>
        public int totalSteps
        { 
            // Counts all mapped steps, not only the remaining ones.
            get{ return stepGachas.Count; } 
        }

        public GachaStepNumberMapData currentMapData
        {
            // Null when no entry's stepNumber equals nextStepNumber. stepGroup and
            // currentGachaData both check for this case.
            get{ return stepNumberMap.Find(aData => aData.stepNumber == nextStepNumber); }
        }

        /// <summary>
        /// Gets the current gacha data
        /// </summary>
        /// <returns>The gacha data.</returns>
        public GachaData currentGachaData
        {
            get
            {
                GachaData gachaData = null;

                GachaStepNumberMapData stepMap = currentMapData;
                if (stepMap == null)
                {
                    return null;
                }
                gachaData = stepMap.gacha;
                gachaData.gachaStepId = stepMap.gachaStepId;

                Debug.LogWarning("stepMap.gachaStepId : " + stepMap.gachaStepId);

                return gachaData;
            }
        }
    }
}
