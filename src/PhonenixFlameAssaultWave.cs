/*
 * Controls a group of sprite animations as one unit. Awake disables and resets each animation, and
 * StartPhoenixAnimation resets and enables them all so they play from the start.
 * isPhonenixAnimationPlaying returns true while any of them is still playing, and false for an
 * empty list.
 */
using System;
using System.Collections.Generic;

using UnityEngine;



public class PhonenixFlameAssaultWave : MonoBehaviour
{

    [SerializeField]
    private List<UISpriteAnimation> PhoenixSpriteAnimationList;

    void Awake()
    {
        this.Initialize();
    }

    private void Initialize()
    {
        foreach(UISpriteAnimation _animation in PhoenixSpriteAnimationList)
        {
            _animation.enabled = false;
            _animation.Reset();
        }
    }

    public void StartPhoenixAnimation()
    {
        foreach(UISpriteAnimation _animation in PhoenixSpriteAnimationList)
        {
            _animation.Reset();
            _animation.enabled = true;
        }
    }

    public Boolean isPhonenixAnimationPlaying()
    {
        foreach(UISpriteAnimation _animation in PhoenixSpriteAnimationList)
        {
            if(_animation.isPlaying == true)
            {
                return true;
            }
        }
        return false;
    }
}
