/*
 * Grows a sprite-based flower through a list of timed stages. Each frame it compares elapsed UTC
 * time with the current stage's stageTime, then advances one stage and swaps the sprite.
 * FlowerData holds the state that can be saved and restored, and Load swaps it in and
 * fast-forwards past stages whose time has already run out. A tap that starts and ends on the
 * flower without a horizontal drag raises the static OnTouched event.
 */
using UnityEngine;
using System;
[System.Serializable]
public class FlowerData{
	public int flowerID = 0;
	
	public int currentStage = 0;
	public DateTime stageStartTime;

	public int flowerResaleValue;
	public FlowerType flowerType;
	
}

public class Flower : MonoBehaviour {
    public FlowerType flowerType = FlowerType.Daisy;
	public FlowerStage[] flowerStages;

	FlowerData data;

    public delegate void OnTouch(Flower fl);
    public static event OnTouch OnTouched;

	SpriteRenderer spriteRenderer;
	bool handlingTouch = false;

    bool interactable = true;
	
	void Awake() {
		spriteRenderer = GetComponent<SpriteRenderer>();
		data = new FlowerData ();
		spriteRenderer.sprite = flowerStages [0].flowerSprite;
		data.stageStartTime = DateTime.UtcNow;
		data.currentStage = 0;
        data.flowerType = flowerType;
	}
	
	// Use this for initialization
	void Start () {
	}

	
	// Update is called once per frame
	void Update () {
		GrowFlower ();
		handleTouch();
	}

    public bool FullyGrown {
        get {
			// True at the second-to-last stage, not the last one; GrowFlower can still move the
			// flower on to the final stage.
			return data.currentStage == flowerStages.Length - 2;
        }
    }

	void GrowFlower()
	{
		double timeInStage = (DateTime.UtcNow - data.stageStartTime).TotalSeconds;
		if (timeInStage > flowerStages[data.currentStage].stageTime)
		{
			// At the last stage the Stage setter rejects the increment, so the flower stays there.
			Stage++;
		}
	}
	
	public int FlowerID
	{
		get { return data.flowerID; }
		set { 
			data.flowerID = value;
	    }
	}

	public int ResaleValue
	{
		get { return flowerStages[data.currentStage].resaleValue; }
	}

	public int Stage
	{
		get { return data.currentStage; }
		set { 
			// Setting the same stage, or one past the array, does nothing; a real change restarts
			// the stage clock and swaps the sprite.
			if (data.currentStage == value)
				return;

			if (value >= flowerStages.Length)
				return;

			data.currentStage = value;
			data.stageStartTime = DateTime.UtcNow;
			spriteRenderer.sprite = flowerStages[data.currentStage].flowerSprite;
	    }
	}
	
	public void Load(FlowerData fdata)
	{
		Data = fdata;
		double secondsSpentInStage = (DateTime.UtcNow - data.stageStartTime).TotalSeconds;
		// Each passed stage's time is subtracted from the elapsed total. With stage times 10 and
		// 20 and 25 s elapsed, 25 > 10 moves the flower to stage 1 with 15 s left, and 15 < 20
		// stops there.
		while(secondsSpentInStage > flowerStages[data.currentStage].stageTime)
		{
            secondsSpentInStage -= flowerStages[data.currentStage].stageTime;
			Stage++;
            if (Data.currentStage == flowerStages.Length - 1) // flower is growen
                break;
		}
	}
	
	
	public FlowerData Data
	{
		get { return data; }
		set { 
		    data = value;
		    spriteRenderer.sprite = flowerStages[data.currentStage].flowerSprite;
	    }
	}

    void handleMouse()
    {
        if(Input.GetMouseButtonDown(0)){ // received a mouse press
            // A press counts as a tap only if the flower was interactable when it began; a drag of
            // more than 0.2 on the Mouse X axis cancels it.
            handlingTouch = Interactable;
        }
        if(Mathf.Abs(Input.GetAxis("Mouse X"))>.2){ // the camera translated but it was still a mouse press
            handlingTouch = false;
        } 

        if(Input.GetMouseButtonUp(0)){
            Vector2 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // A zero-length ray reports the collider that contains the point, so this checks that
            // the release landed on this flower.
            RaycastHit2D hit = Physics2D.Raycast(position, Vector2.zero);
            Collider2D collider = hit.collider;
            if (collider && collider.gameObject == gameObject) {
                if (OnTouched != null && handlingTouch){
                    OnTouched(this);
                }
            }
        }
    }

    void handleTouch()
    {
        if (Input.touches.Length > 0)
        {
            UnityEngine.Touch t = Input.touches[0];
            if (t.phase == TouchPhase.Began)
            {
                handlingTouch = Interactable;
            }
            else if (t.phase ==  TouchPhase.Moved)
            {
                // A swipe of more than 10 pixels in one frame is taken as scrolling, not a tap.
                if (Mathf.Abs(t.deltaPosition.x) > 10.0f)
                {
                    handlingTouch = false;
                }
            }
            else if (t.phase == TouchPhase.Ended)
            {
                Vector2 position = Camera.main.ScreenToWorldPoint(t.position);
                RaycastHit2D hit = Physics2D.Raycast(position, Vector2.zero);
                Collider2D collider = hit.collider;
                if (collider && collider.gameObject == gameObject) {
                    if (OnTouched != null && handlingTouch){
                        OnTouched(this);
                    }
                }
            }
        }
    }

    public bool Interactable
    {
        get { return interactable; }
        set { interactable = value; }
    }

    [System.Serializable]
    public class FlowerStage
    {
        public float stageTime;
        public int resaleValue;
        public Sprite flowerSprite;
    }
};
