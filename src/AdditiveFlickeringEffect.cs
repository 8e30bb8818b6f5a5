/*
 * Inherits the white flickering effect, overriding its shader name with an additive unlit one.
 */
using UnityEngine;

public class AdditiveFlickeringEffect : WhiteFlickeringEffect {
	#region Property
    protected override string ShaderName
    {
        get { return "Unlit/Transparent Colored - Additive"; }
    }
	#endregion Property
}
