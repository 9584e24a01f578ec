/*
 * Coroutine helpers that wait until an Animation stops. The do-while yields at least one frame
 * before checking isPlaying, and the named overload queues its clip first.
 */
using System.Collections;

using UnityEngine;

public static class AnimationExtensions
{
    public static IEnumerator WhilePlaying(this Animation animation)
    {
        do
        {
            yield return null;
        } while (animation.isPlaying);
    }

    public static IEnumerator WhilePlaying(this Animation animation, string animationName)
    {
        animation.PlayQueued(animationName);
        yield return animation.WhilePlaying();
    }
}
