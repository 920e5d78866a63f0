/*
 * Pages this object horizontally between maxScreens screens spaced xDistance apart. A swipe past a
 * threshold picks the neighbouring screen, and the position is then interpolated there over
 * scrollTime seconds. While scrollEnabled is set, the current screen index is copied to WorldState
 * every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollScript : MonoBehaviour
{
    public float xDistance = 23f;
    public float scrollTime = 0.5f;
    public int maxScreens = 3;
    public bool scrollEnabled = true;
    public bool touchEnabled = false;
	int currentScreen = 0;

    WorldState ws;
	
	Vector3 oldPos;
	
	// interpolation variables
	bool scrolling = false; // mutex type of variable, true if scrolling is already happening
	float counter = 0.0f; // counter of time for interpolation, starts at 0, and ends at intermediate time
	int dir = 0; // values will be 0,-1,1

	// Use this for initialization
	void Start ()
    {
        ws = WorldState.Instance;
        // Start forces touch input on, so the mouse branch runs only if something clears
        // touchEnabled later.
        touchEnabled = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
        if (scrollEnabled)
        {
            float deltaMove = 0.0f;
            if (touchEnabled)
            {
                if (Input.touchCount > 0)
                {
                    UnityEngine.Touch touch = Input.touches[0];
                    if (touch.phase == TouchPhase.Moved)
                    {
                        deltaMove = touch.deltaPosition.x; // PIXELS of movement in the touch
                        // Touch moves under 15 pixels per frame, and mouse moves under 0.5 on the
                        // axis, are ignored as jitter.
                        if (Mathf.Abs(deltaMove) < 15.0f)
                        {
                            deltaMove = 0.0f;
                        }
                    }
                }
            }
            else
            {
                if (Input.GetMouseButton(0))
                {
                    deltaMove = Input.GetAxis("Mouse X");
                    if (Mathf.Abs(deltaMove) < 0.5f)
                    {
                        deltaMove = 0.0f;
                    }
                }
            }
            if (!scrolling)
            {
                dir = 0;

                if (deltaMove > 0.0f)
                {
                    // left
                    dir = 1;
                }
                else if (deltaMove < 0.0f)
                {
                    // right
                    dir = -1;
                }

                counter = 0;
                oldPos = transform.position;

                if (dir != 0)
                {
                    scrolling = true;
                    // Dragging right (positive delta) moves to the lower screen index and dragging
                    // left to the higher one; a step past either end is clamped back and no scroll
                    // starts.
                    currentScreen -= dir;
                    if (currentScreen < 0)
                    {
                        currentScreen = 0;
                        scrolling = false;
                    }
                    else if (currentScreen == maxScreens)
                    {
                        currentScreen = (maxScreens - 1);
                        scrolling = false;
                    }
                }
            }

            float t = 0.0f;
            if (scrolling)
            {

                // Once counter passes scrollTime it is pinned there, so this frame lands exactly
                // on the target with t = 1 and the scroll ends.
                if (counter > scrollTime)
                {
                    scrolling = false;
                    counter = scrollTime;
                }
                else
                {
                    counter += Time.deltaTime;
                }
                t = counter / scrollTime;
                // Screen n sits at x = -xDistance * n, so screen 2 is at -46 with the default of
                // 23.
                transform.position = Vector3.Lerp(oldPos, new Vector3(-xDistance * currentScreen, 0, transform.position.z), t);
            }
            ws.currentScreen = currentScreen;
        }
    }
}
