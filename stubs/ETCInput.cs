// Stand-in for Easy Touch Controls (outside joystick asset, not shipped here): axes set by a test or example through SetAxis.
using System.Collections.Generic;

public static class ETCInput
{
    static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

    public static float GetAxis(string name)
    {
        float v;
        return axes.TryGetValue(name, out v) ? v : 0f;
    }

    public static void SetAxis(string name, float value)
    {
        axes[name] = value;
    }
}
