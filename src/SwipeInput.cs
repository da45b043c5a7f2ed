/*
 * Detects quick vertical swipes on touch screens and turns them into tilt presses on the menu.
 * Each touch that begins records its start time and position. When a touch ends, a gesture counts
 * if it lasted under maxSwipeTime and travelled more than minSwipeDist screen pixels. Its dominant
 * axis then picks the direction, and only vertical swipes trigger an action.
 */
using UnityEngine;

public class SwipeInput : TrickBehaviour2D
{
    /// <summary>
    /// One start record is shared by all touches, so a second touch that begins overwrites the
    /// first one's start.
    /// </summary>
    private Vector2 fingerStartPos = Vector2.zero;

    private bool isSwipe = false;
    private float fingerStartTime = 0.0f;


    private float minSwipeDist = 125.0f;
    private float maxSwipeTime = 0.5f;

	void Update()
    {
        if (Input.touchCount > 0)
        {

            foreach (Touch touch in Input.touches)
            {
                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        /* this is a new touch */
                        isSwipe = true;
                        fingerStartTime = Time.time;
                        fingerStartPos = touch.position;
                        break;

                    case TouchPhase.Canceled:
                        /* The touch is being canceled */
                        isSwipe = false;
                        break;

                    case TouchPhase.Ended:

                        float gestureTime = Time.time - fingerStartTime;
                        float gestureDist = (touch.position - fingerStartPos).magnitude;

                        // Example: a touch from (100,100) to (130,300) in 0.3 s travels about 202
                        // pixels, passes both limits and is vertical, so it tilts up.
                        if (isSwipe && gestureTime < maxSwipeTime && gestureDist > minSwipeDist) {
                            Vector2 direction = touch.position - fingerStartPos;
                            Vector2 swipeType = Vector2.zero;

                            if (Mathf.Abs(direction.x) > Mathf.Abs(direction.y))
                            {
                                // the swipe is horizontal:
                                swipeType = Vector2.right * Mathf.Sign(direction.x);
                            }
                            else {
                                // the swipe is vertical:
                                swipeType = Vector2.up * Mathf.Sign(direction.y);
                            }

                            // A horizontal swipe leaves y at zero and results in no call.
                            if (swipeType.y != 0.0f) {
                                if (swipeType.y > 0.0f) {
                                    MenuLogic2d.Instance.PressInvadersTiltButton(Vector3.up);
                                }
                                else {
                                    MenuLogic2d.Instance.PressInvadersTiltButton(Vector3.down);
                                }
                            }
                        }

                        break;
                }
            }
        }


    }
}
