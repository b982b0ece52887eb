// Stand-in for Unity Standard Assets' WheelEffects (outside vehicle asset, not shipped here): no skid effects.
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    public class WheelEffects : MonoBehaviour
    {
    }
}
