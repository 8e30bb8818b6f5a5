/*
 * Places copies of a rope's particle effect as children of the rope sprite. The prefab comes from
 * the rope type found for the direction and is loaded from Resources under "GAME/". Both methods
 * clear the sprite's children first and place nothing when the type has no particle name. They
 * differ only in how many copies they place along local y and how far apart.
 */
using UnityEngine;

public class RopeEffectHelper
{
	public static void SetupParticle(UISprite ropeSprite, NIKU_ENUMS.NIKUDIR ropeDir)
	{
		ropeSprite.transform.DestroyAllChildren();
		
		Niku.Models.Data.RopeData.Type ropeType = MapGimic.Instance.ChkGimicRopeNonCash(ropeDir);
		if (ExtendRopeClasses.GetExtendRopeType(ropeType).ropeParticleName.IsNullOrEmpty() == false)
		{
			GameObject particlePrefab = Resources.Load<GameObject>("GAME/" + ExtendRopeClasses.GetExtendRopeType(ropeType).ropeParticleName);
			
			int rayNum = 5;
			// Eleven copies, for i = -5 to 5, are centred on the sprite. A spacing of 60 gives y
			// from -300 to 300; UP or DW lowers it to 52, giving -260 to 260.
			float spanX = 60.0f;
			
			if (ropeDir == NIKU_ENUMS.NIKUDIR.UP || ropeDir == NIKU_ENUMS.NIKUDIR.DW)
			{
				spanX -= 8.0f;
			}
			
			for (int i = -rayNum; i <= rayNum; i++)
			{
				//縦の流れ
				GameObject kumoObj = (GameObject)Object.Instantiate(particlePrefab);
				kumoObj.transform.parent = ropeSprite.transform;
				kumoObj.transform.Identify();
				kumoObj.transform.localPosition = new Vector3(0.0f, spanX * i, 0.0f);
			}
		}
	}
	
	
	//雲用の演出
	public static void SetupKumoParticle(UISprite ropeSprite, NIKU_ENUMS.NIKUDIR ropeDir)
	{
		ropeSprite.transform.DestroyAllChildren();
		
		Niku.Models.Data.RopeData.Type ropeType = MapGimic.Instance.ChkGimicRopeNonCash(ropeDir);
		if (ExtendRopeClasses.GetExtendRopeType(ropeType).ropeParticleName.IsNullOrEmpty() == false)
		{
			GameObject particlePrefab = Resources.Load<GameObject>("GAME/" + ExtendRopeClasses.GetExtendRopeType(ropeType).ropeParticleName);
			
			//横方向の場合は一個減らす
			int rayNum = 9;
			
			if (ropeDir == NIKU_ENUMS.NIKUDIR.UP || ropeDir == NIKU_ENUMS.NIKUDIR.DW)
			{
				// Copies run downward from y 0 in steps of 80. Ten copies reach -720; for UP or DW
				// one is dropped, so the last sits at -640.
				rayNum--;
			}
			
			for (int i = 0; i <= rayNum; i++)
			{
				//縦の流れ
				GameObject kumoObj = (GameObject)Object.Instantiate(particlePrefab);
				kumoObj.transform.parent = ropeSprite.transform;
				kumoObj.transform.Identify();
				kumoObj.transform.localPosition = new Vector3(0.0f, 80.0f * -i, 0.0f);
			}
		}
	}
}
