// Stand-in for the MPJoystick on-screen joystick: GameMain holds one, and calls nothing on it.
using UnityEngine;

public class MPJoystick : MonoBehaviour { }
