using System.Collections;
using UnityEngine;
namespace UnityStandardAssets.Vehicles.Car
{
    public class SkidTrail : MonoBehaviour
    {
        public float m_PersistTime = 5;    // how long the skidmark element will stay in the world


        /// <summary>
        /// Checks every frame; once the grandparent is gone the trail stays m_PersistTime seconds.
        /// transform.parent must never be null.
        /// </summary>
        private IEnumerator Start()
        {
            while (true)
            {
                yield return null;
                if (transform.parent.parent == null)
                {
                    // if our parent has no parent, we've been orphaned
                    Destroy(gameObject, m_PersistTime);
                }
            }
        }

    }
}
