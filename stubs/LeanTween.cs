// Stand-in for the LeanTween asset (outside tween library, not shipped here): Y rotation tweens, once or looping.
using UnityEngine;

public enum LeanTweenType
{
    once,
    clamp,
}

public static class LeanTween
{
    public static LTDescr rotateY(GameObject go, float to, float time)
    {
        LTDescr d = go.AddComponent<LTDescr>();
        d.from = go.transform.eulerAngles.y;
        d.to = to;
        d.time = time;
        return d;
    }
}

/// <summary>
/// Turns its object about Y from "from" to "to" over "time" seconds; any loopType but once restarts it.
/// </summary>
public class LTDescr : MonoBehaviour
{
    public LeanTweenType loopType = LeanTweenType.once;

    internal float from;
    internal float to;
    internal float time;
    float passed;

    void Update()
    {
        passed += Time.deltaTime;
        if (passed >= time && loopType != LeanTweenType.once)
            passed %= time;
        Vector3 e = transform.eulerAngles;
        transform.eulerAngles = new Vector3(e.x, Mathf.Lerp(from, to, passed / time), e.z);
        if (passed >= time)
            Destroy(this);
    }
}
