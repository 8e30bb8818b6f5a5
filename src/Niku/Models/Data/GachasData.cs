/*
 * Serializable gachas record with no members beyond its generated base.
 */
using UnityEngine;
using System;

namespace Niku.Models.Data
{
    [Serializable]
    public class GachasData : GachasDataGenerated
    {
    }
}
