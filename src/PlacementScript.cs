/*
 * Turns a tap on this object's own 2D collider into a WorldState.addFlower call, using the flower
 * ID given through Initialize; until Initialize runs, that ID is 0.
 */
using UnityEngine;


public class PlacementScript : MonoBehaviour {

	int flowerID;

	WorldState ws;
	// Use this for initialization
	void Start () {
        ws = WorldState.Instance;
    }

	public void Initialize(int flowerId) {
		flowerID = flowerId;
	}

	// Update is called once per frame
	void Update () {
        handleTouch();
	}

	void handleMouse() {
		if (Input.GetMouseButtonUp(0)) {
			Vector2 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			RaycastHit2D hit = Physics2D.Raycast(position, Vector2.zero);
			Collider2D collider = hit.collider;
			if (collider && collider.gameObject == gameObject) {
				ws.addFlower(flowerID);
			}
		}
	}

    void handleTouch()
    {
        if (Input.touches.Length > 0)
        {
            UnityEngine.Touch t = Input.touches[0];
            // Only the end of the first touch counts, so a drag that finishes over the object also
            // adds a flower.
            if (t.phase == TouchPhase.Ended)
            {
                Vector2 position = Camera.main.ScreenToWorldPoint(t.position);
                RaycastHit2D hit = Physics2D.Raycast(position, Vector2.zero);
                Collider2D collider = hit.collider;
                if (collider && collider.gameObject == gameObject) {
                    ws.addFlower(flowerID);
                }
            }
        }
    }
}
