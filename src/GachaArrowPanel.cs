/*
 * Animates a chasing highlight along a list of arrow sprites. Every 0.03 s, Update recolors all
 * parts by their distance to the current index and then advances that index, wrapping around the
 * list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Beltelio.Scene;

public class GachaArrowPanel : BaseScript
{
        [SerializeField]
        Color baseColor
            = Color.red;
        [SerializeField]
        Color flashColor
            = Color.yellow;

        [SerializeField]
        List<UISprite> arrowPartList;
        int currentFlashIndex;
        float wait;
        
        
        public void Update()
        {
            wait += Time.deltaTime;
            if(wait > 0.03f)
            {
                // Subtracting keeps leftover time, but at most one step runs per frame however
                // long the frame was; an empty list makes the modulo below throw.
                wait -= 0.03f;
                UpdateDisplay();
                currentFlashIndex ++;
                currentFlashIndex %= arrowPartList.Count;
            }
        }

        public void UpdateDisplay()
        {
            for(var i = 0; i < arrowPartList.Count; i++)
            {
                // With 5 parts and index 0, part 4 gets min(4, 1) = 1, so the far end counts as
                // next to the index.
                var minIndexdistance = Math.Min(
                    Math.Abs(currentFlashIndex - i),
                    Math.Abs(
                        currentFlashIndex + arrowPartList.Count - i)); 
                // Distance 0 gives baseColor, 1 an even mix and 3 three quarters flashColor;
                // weight1 is 1, so the divisor never reaches zero.
                arrowPartList[i].color = BlendColor(
                    this.baseColor,
                    this.flashColor,
                    1.0f,
                    minIndexdistance);
            }
        }

        Color BlendColor(Color color1, Color color2, float weight1, float weight2)
        {
            var r = (color1.r * weight1 + color2.r * weight2)
                / (weight1 + weight2);
            var g = (color1.g * weight1 + color2.g * weight2)
                / (weight1 + weight2);
            var b = (color1.b * weight1 + color2.b * weight2)
                / (weight1 + weight2);
            return new Color(r, g, b);
        }
}
