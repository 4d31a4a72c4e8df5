/*
 * Destroys this object when its own tk2dSpriteAnimator completes a clip; the callback is assigned
 * in Start.
 */
using UnityEngine;

public class PlayAnimation : MonoBehaviour
{
    void Start()
    {
        tk2dSpriteAnimator animator = GetComponent<tk2dSpriteAnimator>();

        animator.AnimationCompleted = FiringComplete;
    }

    private void FiringComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip animationClip)
    {
        Destroy(gameObject);
    }
}
