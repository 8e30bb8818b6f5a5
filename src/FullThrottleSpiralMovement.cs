/*
 * Lays a chain of sprites along a spiral: half-circles of growing diameter, two full circles at
 * the widest size, then half-circles shrinking back, placing one sprite per wait and reporting
 * each new chain end through the callback. Sprites are reused round-robin from ElectricSprite, so
 * a long path moves earlier sprites forward. At the end the sprites are hidden one by one.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic ;

public class FullThrottleSpiralMovement : MonoBehaviour
{
	[SerializeField] List<UISprite> ElectricSprite ;
	[SerializeField] float range ;
	[SerializeField] float startAngle ;
	[SerializeField] int layerNum = 4 ;
	[SerializeField] float UnitModifier = 0.5f ;
	
	void Start()
	{
		ElectricSprite.ForEach(spr => spr.cachedGameObject.SetActive(false));
	}
	
	public Coroutine PlayAnimation(float duration, Action<Vector2> hitCheckCallBack)
	{
		return StartCoroutine(Play(duration, hitCheckCallBack));
	}
	
	IEnumerator Play(float durationPerSwitch, Action<Vector2> hitCheckCallback)
	{
		// Segments are 10 units shorter than the first sprite's width so neighbours overlap; the
		// list must hold at least one sprite.
		float spriteWidth = ElectricSprite[0].width - 10; // safety net
		int spriteCount = ElectricSprite.Count;
		int currentSpriteIndex = 0;
		
		Vector3 currentPosition = Vector3.zero;
		float currentAngle = startAngle;
		
		for (int i = 1; i <= layerNum; ++i)
		{
			float currentDiameter = range * i;
			float iterationDistance = Mathf.PI * currentDiameter / 2;
			// With range 100 and spriteWidth 54, layer 1 has an arc of π * 100 / 2 ≈ 157.1, giving
			// 3 segments of 52.4 that each turn -60 degrees.
			int spriteNeeded = Mathf.CeilToInt(iterationDistance / spriteWidth);
			float iterationWidth = iterationDistance / spriteNeeded;
			float angle = -180f / spriteNeeded;
			
			Vector3 endPos = currentPosition
				+ Vector3.up.GetZRotated(startAngle).GetZRotated(i * -180) * currentDiameter;
			// Each segment points along the middle of its slice: the heading moves half a step
			// first and that half is removed after the layer, so each half-circle turns exactly
			// -180 degrees.
			currentAngle += angle / 2;
			for (int j = 0; j < spriteNeeded; ++j)
			{
				UISprite targetSprite = ElectricSprite[currentSpriteIndex];
				targetSprite.cachedGameObject.SetActive(true);
				targetSprite.transform.localPosition = currentPosition;
				targetSprite.transform.localRotation = Quaternion.Euler(Vector3.forward * currentAngle);
				yield return this.WaitForFixedSeconds(durationPerSwitch);
				currentPosition += (Vector3.right * iterationWidth).GetZRotated(currentAngle);
				currentAngle += angle;
				currentSpriteIndex = (++currentSpriteIndex) % spriteCount;
				// The callback gets the far end of the segment just placed, scaled by
				// UnitModifier.
				hitCheckCallback.Call(currentPosition * UnitModifier);
			}
			// After each growing half-circle the position snaps to the computed endpoint one
			// diameter away, so the gap between summed segments and the true arc does not build
			// up; the later loops do not snap.
			currentPosition = endPos;
			currentAngle -= angle / 2;
		}
		for (int i = 0; i < 2; ++ i)
		{
			float currentDiameter = range * layerNum;
			float iterationDistance = Mathf.PI * currentDiameter;
			int spriteNeeded = Mathf.CeilToInt(iterationDistance / spriteWidth);
			float iterationWidth = iterationDistance / spriteNeeded;
			// Divides by spriteNeeded.
			float angle = -360f / spriteNeeded;
			
			currentAngle += angle / 2;
			for (int j = 0; j < spriteNeeded; ++j)
			{
				UISprite targetSprite = ElectricSprite[currentSpriteIndex];
				targetSprite.cachedGameObject.SetActive(true);
				targetSprite.transform.localPosition = currentPosition;
				targetSprite.transform.localRotation = Quaternion.Euler(Vector3.forward * currentAngle);
				yield return this.WaitForFixedSeconds(durationPerSwitch);
				currentPosition += (Vector3.right * iterationWidth).GetZRotated(currentAngle);
				currentAngle += angle;
				currentSpriteIndex = (++currentSpriteIndex) % spriteCount;
				hitCheckCallback.Call(currentPosition * UnitModifier);
			}
			currentAngle -= angle / 2;
		}
		for (int i = layerNum; i >= 1; --i)
		{
			float currentDiameter = range * i;
			float iterationDistance = Mathf.PI * currentDiameter / 2;
			int spriteNeeded = Mathf.CeilToInt(iterationDistance / spriteWidth);
			float iterationWidth = iterationDistance / spriteNeeded;
			float angle = -180f / spriteNeeded;
			
			currentAngle += angle / 2;
			for (int j = 0; j < spriteNeeded; ++j)
			{
				UISprite targetSprite = ElectricSprite[currentSpriteIndex];
				targetSprite.cachedGameObject.SetActive(true);
				targetSprite.transform.localPosition = currentPosition;
				targetSprite.transform.localRotation = Quaternion.Euler(Vector3.forward * currentAngle);
				yield return this.WaitForFixedSeconds(durationPerSwitch);
				currentPosition += (Vector3.right * iterationWidth).GetZRotated(currentAngle);
				currentAngle += angle;
				currentSpriteIndex = (++currentSpriteIndex) % spriteCount;
				hitCheckCallback.Call(currentPosition * UnitModifier);
			}
			currentAngle -= angle / 2;
		}
		
		for (int j = 0; j < spriteCount; ++j)
		{
			// Starting at the next index to be reused, every sprite in the list is hidden in turn,
			// one per durationPerSwitch.
			ElectricSprite[currentSpriteIndex].cachedGameObject.SetActive(false);
			currentSpriteIndex = (++currentSpriteIndex) % spriteCount;
			yield return this.WaitForFixedSeconds(durationPerSwitch);
		}
	}
}
