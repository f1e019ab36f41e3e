// Stand-in for the touch joystick widget: Position is the thumb's offset from the centre (-1..1 a side).
using UnityEngine;

public class UIJoystick : MonoBehaviour
{
    public Vector2 Position;
}
