/*
 * Static Idle and Run calls play those states on the Animator that Awake stored.
 */
using UnityEngine;

public class AnimationCharacter : MonoBehaviour
{
    /// <summary>
    /// Static, so the most recent Awake decides which Animator both calls drive.
    /// </summary>
    private static Animator animator;
    
    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public static void Idle()
    {
        if (animator != null) animator.Play("Idle");
    }

    public static void Run()
    {
        if (animator != null) animator.Play("Run");
    }
}
