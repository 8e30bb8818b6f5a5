/*
 * Calls Destroy on an IDestroyable only when the reference is not null.
 */
using UnityEngine;

public static class IDestroyableExtensions
{

    public static void SafeDestroy(this IDestroyable thisVal)
    {
        if (thisVal != null)
        {
            thisVal.Destroy();
        }
    }
}
