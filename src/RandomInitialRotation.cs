/*
 * On enable, draws one random float per axis from the matching From/To pair, using
 * NikuMath.GetRandFloatLogic when isLogic is set and NikuMath.GetRandFloat otherwise.
 */
using UnityEngine;

public class RandomInitialRotation : MonoBehaviour
{
	[SerializeField] bool isLogic;
	[SerializeField] float          xFrom = 0;
    /// <summary>
    /// The To fields have no initializer, so they default to 0 and every range is 0 to 0 until set
    /// in the Inspector.
    /// </summary>
    [SerializeField] float          xTo;

    [SerializeField] float          yFrom = 0;
    [SerializeField] float          yTo;

    [SerializeField] float          zFrom = 0;
    [SerializeField] float          zTo;
//---------------------------------------------------------
	// componentからみのため
	void	OnEnable()
	{
		float _randomX;
        float _randomY;
        float _randomZ;
		if(isLogic)
		{
            _randomX = (float)NikuMath.GetRandFloatLogic(xFrom, xTo);
            _randomY = (float)NikuMath.GetRandFloatLogic(yFrom, yTo);
            _randomZ = (float)NikuMath.GetRandFloatLogic(zFrom, zTo);
		}
		else
		{
            _randomX = (float)NikuMath.GetRandFloat(xFrom, xTo);
            _randomY = (float)NikuMath.GetRandFloat(yFrom, yTo);
            _randomZ = (float)NikuMath.GetRandFloat(zFrom, zTo);
		}
	}

	//---------------------------------------------------------
}
