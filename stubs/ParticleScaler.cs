// Stand-in for the ParticleScaler asset script (outside effect asset, not shipped here): holds the scale, scales nothing.
using UnityEngine;

public class ParticleScaler : MonoBehaviour
{
    public float particleScale = 1f;
}
