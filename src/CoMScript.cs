/*
 * Sets the Rigidbody's centre of mass to com, in local space, once at Start.
 */
using UnityEngine;
public class CoMScript : MonoBehaviour
{
    public Vector3 com;
    void Start()
    {
        GetComponent<Rigidbody>().centerOfMass = com;
    }
}
