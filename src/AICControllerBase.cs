/*
 * Shared base for enemy cars: hit and death events, the static cDef scale, and overridable target
 * and attack hooks.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class AICControllerBase : MonoBehaviour
{
    public UnityEvent onDie;
    public UnityEvent onHit;
	
	public static float cDef = 1;

	
	public virtual void SetTarget(GameObject a)
	{
		
	}
	

    public virtual void AAttack()
    {
		
    }

    public virtual void ADamage()
    {
    }
}
