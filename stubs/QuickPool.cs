// Stand-in for the QuickPool asset (outside pool manager, not shipped here): pools by prefab name, reusing despawned (inactive) copies.
using System.Collections.Generic;
using UnityEngine;

namespace QuickPool
{
    public static class PoolsManager
    {
        static readonly Dictionary<string, List<GameObject>> pools = new Dictionary<string, List<GameObject>>();

        /// <summary>
        /// A name with no prefab in Resources gives a blank object of that name (missing art).
        /// </summary>
        public static GameObject Spawn(string name, Vector3 pos, Quaternion rot)
        {
            return Spawn(Resources.Load<GameObject>(name), name, pos, rot);
        }

        public static GameObject Spawn(GameObject prefab, Vector3 pos, Quaternion rot)
        {
            return Spawn(prefab, prefab ? prefab.name : "New Game Object", pos, rot);
        }

        static GameObject Spawn(GameObject prefab, string name, Vector3 pos, Quaternion rot)
        {
            List<GameObject> pool;
            if (!pools.TryGetValue(name, out pool))
                pools[name] = pool = new List<GameObject>();
            // Copies destroyed with their scene leave the pool.
            pool.RemoveAll(go => go == null);
            GameObject obj = pool.Find(go => !go.activeSelf);
            if (obj == null)
            {
                obj = prefab ? Object.Instantiate(prefab, pos, rot) : new GameObject(name);
                pool.Add(obj);
            }
            obj.name = name;
            obj.transform.SetParent(null);
            obj.transform.position = pos;
            obj.transform.rotation = rot;
            obj.SetActive(true);
            return obj;
        }

        public static void Despawn(this GameObject obj)
        {
            obj.SetActive(false);
        }
    }
}
