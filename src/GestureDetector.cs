/*
 * Turns one drag of the mouse or the first touch into a single four-way swipe event. Update passes
 * each held position to UpdatePosition, which stores the first as the start and every later one as
 * the last; once no touch or button remains, EndGesture compares the two and clears the started
 * flag.
 */
using UnityEngine;
using System;

public class GestureDetector : Singleton<GestureDetector> {
    private bool eventStarted = false;
    private Vector2 lastPosition;
    private Vector2 startPosition;

    public enum SwipeDirection
    {
        Up,
        Down,
        Right,
        Left
    }

    public event Action<SwipeDirection> Swipe;

    // Update is called once per frame
    void Update()
    {

        if (Input.touchCount == 0)
        {
            if (!Input.GetMouseButton(0) && eventStarted)
            {
                EndGesture();
                return;
            }
            else if(Input.GetMouseButton(0))
                UpdatePosition(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
        }
        else
        {
            var touch = Input.GetTouch(0);
            UpdatePosition(new Vector2(touch.position.x, touch.position.y));
        }
    }

    private void EndGesture()
    {
        if (eventStarted)
        {
            var distance = lastPosition - startPosition;
            // A squared length under 200, about 14 pixels, counts as a tap; a (10,10) drag gives
            // exactly 200 and fires.
            if (distance.sqrMagnitude >= 200f)
            {
                if (Swipe != null)
                {
                    // The larger axis decides; a tie such as (15,-15) takes the vertical branch
                    // and yields Down.
                    if (Mathf.Abs(distance.x) > Mathf.Abs(distance.y))
                    {
                        if (distance.x > 0)
                            Swipe(SwipeDirection.Right);
                        else
                            Swipe(SwipeDirection.Left);
                    }
                    else
                    {
                        if (distance.y > 0)
                            Swipe(SwipeDirection.Up);
                        else
                            Swipe(SwipeDirection.Down);
                    }                   
                }
            }
            // Reset even when nothing fired, so the next press starts a new gesture.
            eventStarted = false;
        }
    }

    private void StartGesture(Vector2 pos)
    {
        startPosition = pos;
        eventStarted = true;
    }

    private void UpdatePosition(Vector2 pos)
    {
        if (!eventStarted)
            StartGesture(pos);

        lastPosition = pos;
    }
}
