// Stand-in for the FingerGestures plug-in's swipe event data; the example host sends it to
// OnSwipe as the plug-in's recognizer would.
using UnityEngine;

public class SwipeGesture
{
    public Vector2 Move;
}
