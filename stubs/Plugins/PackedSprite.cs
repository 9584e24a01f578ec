// Replacement for the EZ GUI plug-in: PackedSprite (named animations with a length; PlayAnim plays one for its length; no drawing).
using System.Collections.Generic;
using UnityEngine;

public class PackedSprite : MonoBehaviour
{
    public List<SpriteAnimation> animations = new List<SpriteAnimation>();

    private SpriteAnimation playing;
    private float playTime;

    // The host gives the sprite its animations.
    public void AddAnimation(string animName, float length)
    {
        SpriteAnimation anim = new SpriteAnimation();
        anim.name = animName;
        anim.length = length;
        animations.Add(anim);
    }

    public SpriteAnimation GetAnim(string animName)
    {
        foreach (SpriteAnimation anim in animations)
        {
            if (anim.name == animName)
            {
                return anim;
            }
        }
        return null;
    }

    public void PlayAnim(string animName)
    {
        playing = GetAnim(animName);
        playTime = 0f;
    }

    public bool IsAnimating()
    {
        return playing != null;
    }

    void Update()
    {
        if (playing != null)
        {
            playTime += Time.deltaTime;
            if (playTime >= playing.length)
            {
                playing = null;
            }
        }
    }
}

public class SpriteAnimation
{
    public string name;
    public float length;

    public float GetLength()
    {
        return length;
    }
}
