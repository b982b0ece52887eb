/*
 * Receives AAttack and ADamage animation events on the Animator's object and forwards them to the
 * controller found among its parents.
 */
using UnityEngine;

public class AnimationEventScript : MonoBehaviour
{
    AICControllerBase aiController;

    // Use this for initialization
    void Start()
    {
        aiController = GetComponentInParent<AICControllerBase>();
    }

    public void AAttack()
    {
        aiController.AAttack();
    }

    public void ADamage()
    {
        aiController.ADamage();
    }
}
