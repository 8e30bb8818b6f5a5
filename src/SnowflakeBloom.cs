/*
 * Shows a powder effect and then a snowflake effect on request. Init hides both, while Scatter and
 * Snow each wait one fixed update, show their object, then wait 0.5 seconds before their coroutine
 * finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Scene;

public class SnowflakeBloom : BaseScript
{
    [SerializeField]
	private GameObject powder;
    [SerializeField]
	private GameObject snowflake;

	public override void Init()
	{
		base.Init();

        this.powder.SetActive(false);
        this.snowflake.SetActive(false);
	}

    public Coroutine Scatter()
    {
        return StartCoroutine(Scatter_Inner());
    }

    public IEnumerator Scatter_Inner()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Nothing here hides the powder again; only Init does.
        this.powder.SetActive(true);
        yield return this.WaitForFixedSeconds(0.5f);
    }

    public Coroutine Snow()
    {
        return StartCoroutine(Snow_Inner());
    }

    public IEnumerator Snow_Inner()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        this.snowflake.SetActive(true);
        yield return this.WaitForFixedSeconds(0.5f);
    }
}
