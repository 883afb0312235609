// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): its static touch events, raised by the host.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    /// <summary>
    /// Holds only the drag delta; EasyTouch's gesture also carries position and more.
    /// </summary>
    public class Gesture
    {
        public Vector2 deltaPosition;
    }

    public class EasyTouch
    {
        public delegate void TouchHandler(Gesture gesture);

        public static event TouchHandler On_TouchStart;
        public static event TouchHandler On_TouchUp;
        public static event TouchHandler On_Drag;

        public static void TouchStart()
        {
            On_TouchStart?.Invoke(new Gesture());
        }

        public static void TouchUp()
        {
            On_TouchUp?.Invoke(new Gesture());
        }

        public static void Drag(Vector2 delta)
        {
            On_Drag?.Invoke(new Gesture { deltaPosition = delta });
        }
    }
}
