/*
 * Places new enemies where the camera on this object cannot see them, and attaches despawners to
 * distant ones. SpawnAI and SpawnAIV3List use the first point in their list that lies outside the
 * viewport. When no point qualifies, SpawnAINoSpawnObject samples random points around the camera.
 * The static instance is set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class AISpawner : MonoBehaviour
{
    private Transform myTransform;
    private Transform playerTransform;
    private Camera mainC;

    private RaycastHit hitInf;

    public static AISpawner instance;
    // spawnObjectList - Spawn
    public List<Transform> spawnObjectList;
    //spawnPointList - Spawn
    public List<Vector3> spawnPointList;

    public void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        myTransform = transform;
        playerTransform = FindObjectOfType<PlayerHealth>().gameObject.transform;
        mainC = GetComponent<Camera>();

        GameObject[] g = GameObject.FindGameObjectsWithTag("SpawnObject");
        foreach (GameObject go in g)
        {
            spawnObjectList.Add(go.transform);
        }
    }

    public GameObject SpawnAI(GameObject spawnObject)
    {
        foreach (Vector3 v3 in spawnPointList)
        {
            Vector3 viewP = mainC.WorldToViewportPoint(v3);

            // A point counts as seen when it is in front of the camera and x and y are between 0
            // and 1.1, which adds a tenth of a screen past the right and top edges. For example,
            // (1.05, 0.5, 8) is seen and (-0.2, 0.5, 8) is not.
            bool isInViewport = viewP.z > 0 && viewP.x > 0 && viewP.x < 1.1f && viewP.y > 0 && viewP.y < 1.1f;
            if (isInViewport == false)
            {
                return Instantiate(spawnObject, v3, Quaternion.identity);
            }
        }
        return SpawnAINoSpawnObject(spawnObject);
    }

    public GameObject SpawnAIV3List(GameObject spawnObject, List<Vector3> v3List)
    {
        foreach (Vector3 v3 in v3List)
        {
            Vector3 viewP = mainC.WorldToViewportPoint(v3);

            bool isInViewport = viewP.z > 0 && viewP.x > 0 && viewP.x < 1.1f && viewP.y > 0 && viewP.y < 1.1f;
            if (isInViewport == false)
            {
                return Instantiate(spawnObject, v3, Quaternion.identity);
            }
        }
        return SpawnAINoSpawnObject(spawnObject);
    }

    /// <summary>
    /// Up to 50 tries. A point is taken only if the linecast to one unit above the player first
    /// hits a collider tagged Player or Enemy, and the point is outside the viewport. After that,
    /// it spawns at the camera's own pose.
    /// </summary>
    public GameObject SpawnAINoSpawnObject(GameObject spawnObject)
    {
        Debug.Log("NoSpawnObject");
        bool setSpawnPosition = false;
        int i = 0;
        Vector3 position = new Vector3();
        while (setSpawnPosition == false)
        {
            i++;
            if (i > 50)
            {
                GameObject a = Instantiate(spawnObject, myTransform.position, myTransform.rotation);
                Debug.Log("!!!", a);
                return a;
            }
            position = myTransform.position + RandomV3(10);
            if (Physics.Linecast(position, playerTransform.position + Vector3.up, out hitInf))
            {
                if ((hitInf.collider.gameObject.tag == "Player") || (hitInf.collider.gameObject.tag == "Enemy"))
                {
                    Vector3 viewP = mainC.WorldToViewportPoint(position);

                    bool isInViewport = viewP.z > 0 && viewP.x > 0 && viewP.x < 1.1f && viewP.y > 0 && viewP.y < 1.1f;
                    if (isInViewport == false)
                    {
                        setSpawnPosition = true;
                        Debug.Log("s" + i.ToString());
                    }
                }
            }
        }
        return Instantiate(spawnObject, position, myTransform.rotation);
    }

    /// <summary>
    /// Redraws x and z from [-f, f] until |x|+|z| is at least 3. With f = 10, (1, 1.5) is redrawn
    /// and (2, -1.5) is kept. y is always -2.
    /// </summary>
    public Vector3 RandomV3(float f)
    {
        float x = 0;
        float z = 0;

        while (Mathf.Abs(x) + Mathf.Abs(z) < 3f)
        {
            x = Random.Range(-f, f);
            z = Random.Range(-f, f);
        }

        return new Vector3(x, -2, z);
    }

    /// <summary>
    /// Returns the nearest entry within 1000 units of the player, or else the first entry. The list
    /// must not be empty.
    /// </summary>
    public Transform GetSpawnOnject()
    {
        Transform t = spawnObjectList[0];
        float f = 1000;
        //spawnObjectList
        foreach (Transform tt in spawnObjectList)
        {
            float distance = Vector3.Distance(tt.position, playerTransform.position);
            if (distance < f)
            {
                t = tt;
                f = distance;
            }
        }
        return t;
    }

    /// <summary>
    /// Replaces the points with the world positions of the given object's direct children.
    /// </summary>
    public void AddSpawnPoint(GameObject ais)
    {
        spawnPointList.Clear();
        for (int j = 0; j < ais.transform.childCount; j++)
        {
            spawnPointList.Add(ais.transform.GetChild(j).position);
        }
    }

    public static void DespawnAI(GameObject goGameObject)
    {
        // The despawner is created as a child of the enemy.
        Instantiate(MyGameManager.instance.despawnerGameObject, goGameObject.transform);
    }
}
