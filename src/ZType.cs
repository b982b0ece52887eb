/*
 * Holds a place for an enemy. Once the player is within spawnDistance, checked every second, it
 * creates a random prefab from zList at its own pose and destroys itself. It also adds any action
 * given to SetStartOnDie to the new enemy's onDie.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
public class ZType : MonoBehaviour
{
    private bool meActivate;

    private UnityAction onDieAction;

    private Transform myTransform;
    private Transform playerTransform;

    private bool setOnDie;

    private float spawnDistance = 50;

    public List<GameObject> zList;

    // Use this for initialization
    private void Start()
    {
        // ActivateZ may already have run before Start, and in that case polling is skipped.
        if (meActivate)
        {
            return;
        }

        spawnDistance = MyGameManager.instance.spawnDistance;

        myTransform = transform;
        playerTransform = PlayerHealth.instance.transform;
        CheckSpawn();
    }

    public GameObject ActivateZ()
    {
        meActivate = true;
        GameObject g = Instantiate(zList[UnityEngine.Random.Range(0, zList.Count)], transform.position, transform.rotation);
        gameObject.transform.parent = null;
        // Destroy takes effect at the end of the frame, so the listener below is still attached
        // and the new enemy is returned.
        Destroy(gameObject);
        if (setOnDie)
        {
            g.GetComponent<AICControllerBase>().onDie.AddListener(onDieAction);
        }
        return g;
    }

    public void CheckSpawn()
    {
        if (Vector3.Distance(myTransform.position, playerTransform.position) < spawnDistance)
        {
            ActivateZ();
        } else { Invoke("CheckSpawn", 1); }
    }

    /// <summary>
    /// Must be called before activation, because ActivateZ is the only place where the action is
    /// added.
    /// </summary>
    public void SetStartOnDie(UnityAction action)
    {
        setOnDie = true;
        onDieAction = action;
    }
}
