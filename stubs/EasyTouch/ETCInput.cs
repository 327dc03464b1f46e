// Stands in for EasyTouch Controls' input class (ETCInput): the axes of the joystick by name.
using System.Collections.Generic;
using UnityEngine;

public static class ETCInput
{
    static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

    public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;

    // For the host's `stick X Y`: sets the axes and, while the stick is pushed, raises onMove on
    // every active joystick (a release only zeroes the axes, as lifting the finger moves nothing).
    public static void SetAxes(float x, float y)
    {
        axes["Horizontal"] = x;
        axes["Vertical"] = y;
        if (x == 0 && y == 0) return;
        foreach (var j in ETCJoystick.active.ToArray()) j.onMove.Invoke(new Vector2(x, y));
    }
}
