/*
 * Picks a random name from a serializable list and passes it to a caller's play delegate; an empty
 * list plays nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AnimationPool
{
    public void Play(PlayAnimationDelegate play)
    {
        String anim = GetRandomAnimation();
        if (anim != null)
        {
            play(anim);    
        }
    }
    public List<string> animations;

    public String GetRandomAnimation()
    {
        if (animations.Count > 0)
        {
            // The integer overload of Range excludes its max, so any index from 0 to Count-1 can
            // come out.
            return animations[UnityEngine.Random.Range(0, animations.Count)];
        }
        
        return null;
    }

    public delegate void PlayAnimationDelegate(String animationName);
}
