/*
 * Keeps a despawned enemy until the player comes back within spawnDistance. Start moves this
 * object onto the enemy, lifts it to the enemy's parent, deactivates the enemy and puts it under
 * this object. CheckDistance then polls once a second, and when the player is close it puts the
 * enemy back under its old parent, reactivates it and deactivates itself.
 */
using UnityEngine;

public class AIDespawn : MonoBehaviour
{
    GameObject aiControllerGameObject;

    private Transform myTransform;
    private Transform playerTransform;

    float spawnDistance = 50;

    // Use this for initialization
    void Start()
    {
        Debug.Log("Despawn ", gameObject);
        spawnDistance = MyGameManager.instance.spawnDistance;
        aiControllerGameObject = GetComponentInParent<AIController>().gameObject;
        myTransform = transform;
        playerTransform = PlayerHealth.instance.transform;
        DespawnAI();
    }

    public void DespawnAI() 
    {
        // Zeroed while this object is still a child of the enemy, so it sits on the enemy before
        // it is moved up to the enemy's parent.
        myTransform.localPosition = Vector3.zero;
        myTransform.parent = aiControllerGameObject.transform.parent;
        aiControllerGameObject.SetActive(false);
        aiControllerGameObject.transform.parent = myTransform;
        CheckDistance();
    }

    public void CheckDistance()
    {
        float distance = Vector3.Distance(myTransform.position, playerTransform.position);
        if (distance < spawnDistance)
        {
            aiControllerGameObject.transform.parent = myTransform.parent;
            aiControllerGameObject.SetActive(true);
            gameObject.SetActive(false);
        } else {
            Invoke("CheckDistance", 1);
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawCube(transform.position, (Vector3.one + Vector3.up));
    }
}
