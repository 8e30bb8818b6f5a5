/*
 * Serializable step-number map record with no members beyond its generated base.
 */
using System;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    [Serializable]
    public class GachaStepNumberMapData : GachaStepNumberMapDataGenerated
    {
    }
}
