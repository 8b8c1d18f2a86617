using UnityEngine;

public class AnimationCharacter : MonoBehaviour
{
    private Animator animator;
    
    private void Awake()
    {
        // Stays null if this GameObject has no Animator component.
        animator = GetComponent<Animator>();
    }

    public static void Idle()
    {
        
    }

    public static void Run()
    {
        
    }
}
