// Stands in for EasyTouch Controls' joystick (ETCJoystick): onMove carries the stick's axes to its
// listeners each frame the stick is held; the host moves the stick through ETCInput.SetAxes.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ETCJoystick : MonoBehaviour
{
    public UnityEvent<Vector2> onMove = new UnityEvent<Vector2>();

    internal static readonly List<ETCJoystick> active = new List<ETCJoystick>();

    void OnEnable() { active.Add(this); }
    void OnDisable() { active.Remove(this); }

    // While the stick is held off centre, onMove comes every frame.
    void Update()
    {
        var v = new Vector2(ETCInput.GetAxis("Horizontal"), ETCInput.GetAxis("Vertical"));
        if (v.x != 0 || v.y != 0) onMove.Invoke(v);
    }
}
