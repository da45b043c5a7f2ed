// Stand-in for the EasyTouch library (HedgehogTeam.EasyTouch): a component that turns Input's touches
// into the static touch events.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    /// <summary>
    /// One touch event: which finger.
    /// </summary>
    public class Gesture
    {
        public int fingerIndex;
    }

    /// <summary>
    /// Each Update raises On_TouchStart for every touch that began this frame and On_TouchUp for
    /// every touch that ended.
    /// </summary>
    public class EasyTouch : MonoBehaviour
    {
        public delegate void TouchStartHandler(Gesture gesture);
        public delegate void TouchUpHandler(Gesture gesture);

        public static event TouchStartHandler On_TouchStart;
        public static event TouchUpHandler On_TouchUp;

        private void Update()
        {
            foreach (Touch touch in Input.touches)
            {
                Gesture gesture = new Gesture { fingerIndex = touch.fingerId };
                if (touch.phase == TouchPhase.Began && On_TouchStart != null) On_TouchStart(gesture);
                else if (touch.phase == TouchPhase.Ended && On_TouchUp != null) On_TouchUp(gesture);
            }
        }
    }
}
