/*
 * Listens to the animator on the first child and destroys this parent, child included, when the
 * clip completes.
 */
using UnityEngine;

public class PlayChildAnimation : MonoBehaviour
{
    void Start()
    {
        tk2dSpriteAnimator animator = transform.GetChild(0).GetComponent<tk2dSpriteAnimator>();

        animator.AnimationCompleted = FiringComplete;
    }

    private void FiringComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip animationClip)
    {
        Destroy(gameObject);
    }
}
