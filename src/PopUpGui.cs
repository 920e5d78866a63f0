using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PopUpGui : MonoBehaviour {
    WorldState ws;
    public GameObject eventPanel;
    LinkedList <GameObject> ePanels;
    
    public EventVals[] messages; // Event Values

    void OnEnable() {
        ws = WorldState.Instance;
        // Handlers are added and removed with enable state, so a disabled popup receives no
        // events.
        EventManager.onGameEvent += eventTrigger;
    }
    
    void OnDisable() {
        EventManager.onGameEvent -= eventTrigger;
    }

	// Use this for initialization
	void Start () {
        // Created in Start, so an event that arrives before Start would find ePanels null.
        // closePopUp is guarded for this.
        ePanels = new LinkedList<GameObject >();
        ws = WorldState.Instance;
        closePopUp();
		setMessages ();

	}


    void eventTrigger (eventType triggeredEvent) {
        GameObject newPanel = (GameObject) Instantiate(eventPanel);

        // set the panel to be child of Canvas and set anchored pos to 0,0,0 to be in the center
        newPanel.transform.SetParent(this.transform);
        newPanel.transform.localScale = new Vector3 (1,1,1);
        newPanel.GetComponent<RectTransform>().anchoredPosition = new Vector3 (0,0,0);

        newPanel.transform.FindChild("Dismiss-Button").GetComponent<Button>().onClick.AddListener(() => {closePopUp();});

        // get a handle to the text for changing in event, we call it from Text-Panel
        // Text-Panel is the child of the Event-Msg-Popup, and holds the text components
        Text messageText = newPanel.transform.FindChild("Text-Panel").FindChild("EventMsgPopup").GetComponent<Text>();
		// The outcome defaults to positive, so good events and an illegalPesticide check without
		// DDT show posResultMsg.
		bool posResult = true;
		switch (triggeredEvent)
		{
		case eventType.springShower:
			// do nothing
			break;
		case eventType.sunshine:
			// do nothing
			break;
		case eventType.gardeningContestWin:
			// do nothing
			break;
		case eventType.goodSoil:
			// do nothing
			break;
		case eventType.storm:
			// negative if you don't have a tarp, regardless let the client call the setIt
			if (ws.hasItem(ItemType.Tarp)) {
				ws.disableItem(ItemType.Tarp);
				posResult = true;
			} else {
				posResult = false;
			}
			break;
		case eventType.dogs:
			if (ws.hasItem(ItemType.Fence)) {
				ws.disableItem(ItemType.Fence);
			} else {
				posResult = false;
			}
			break;
		case eventType.drought:
			if (ws.hasItem(ItemType.Sprinkler)) {
				ws.disableItem(ItemType.Sprinkler);
			} else {
				posResult = false; // sadly you lose sadly one stage
			}
			break;
		case eventType.canadianWinter:
			posResult = false;
			break;
		case eventType.infestation:
			// Either pesticide protects, and both are used up together.
			if (ws.hasItem(ItemType.DDT) || ws.hasItem(ItemType.EnviroPesticide)) {
				ws.disableItem(ItemType.DDT);
				ws.disableItem(ItemType.EnviroPesticide);
			} else {
				posResult = false;
			}
			break;
		case eventType.illegalPesticide:
			if (ws.hasItem(ItemType.DDT)) {
				posResult = false;
				ws.disableItem(ItemType.DDT);
			}
			break;
		case eventType.solarFlare:
			posResult = false;
			break;
		}

        // switch to swap out the message based of the event trigger
		// at the end POsResult should have the results (TRUE if positive, FALSE if negative
		if (triggeredEvent != eventType.none) {
        	if (posResult) {
				// The cast assumes eventType values match the message indexes set in setMessages,
				// springShower = 0 through solarFlare = 10.
				messageText.text = messages[(int) triggeredEvent].posResultMsg;
			} else {
				messageText.text = messages[(int) triggeredEvent].negResultMsg;
			}
		}

		// Panels stack, and closePopUp removes only the newest one per call.
		ePanels.AddLast (newPanel);

    }

    public void closePopUp() {
        if (ePanels != null && ePanels.Count > 0) {
            // Each dismiss button calls closePopUp, which destroys the most recent panel rather
            // than its own.
            Destroy(ePanels.Last.Value);
            ePanels.RemoveLast();
        }

        if (ws) {
            ws.enableScreenScrolling (true);
            ws.setFlowersInteractible(true);
        }
    }

	/**
	 * Sets the messages array, the structure is:
	 * 
	 * 	public EventType type = new EventType (): the eventType
	 *  public string posResultMsg = string.Empty; // msg if the player posisitions resulted in a good situation
	 *  public string negResultMsg = string.Empty; // msg if the event resulted in a bad situation
	 * 
	 * */
	public void setMessages(){

		// The array has 11 entries, one per eventType except none.
		messages = new EventVals[11];
		for (int i = 0; i < messages.Length; i++) {
			messages[i] = new EventVals();
		}
		
		messages [0].type = eventType.springShower;
		messages [0].posResultMsg = "A beautiful spring shower has watered your flowers. Your flowers have grown to the next stage!";
		messages [0].negResultMsg = string.Empty;

		messages [1].type = eventType.sunshine;
		messages [1].posResultMsg = "The sun is especially bright today. All your sunflowers have grown One stage.";
		messages [1].negResultMsg = string.Empty;

		messages [2].type = eventType.gardeningContestWin;
		messages [2].posResultMsg = "You have won the local gardening contest! First prize is 200 renewable energy credits!";
		messages [2].negResultMsg = string.Empty;

		messages [3].type = eventType.goodSoil;
		messages [3].posResultMsg = "Lucky you! You planted your flowers in fertile soil. All new flowers have grown to the next stage.";
		messages [3].negResultMsg = string.Empty;

		messages [4].type = eventType.storm;
		messages [4].posResultMsg = "A horrible storm has passed by, but all your small flowers have been protected by your tarp! Great Job!";
		messages [4].negResultMsg = "A horrible storm has destroyed all your flowers in stage 1. A tarp might have protected your young flowers.";

		messages [5].type = eventType.dogs;
		messages [5].posResultMsg = "Your fence has protected your flowers from a pack of dogs! ";
		messages [5].negResultMsg = "You lost max 3 flowers to a pack of playful dogs. A fence would have kept those puppies at bay.";

		messages [6].type = eventType.drought;
		messages [6].posResultMsg = "There hasn't been a lot of rain lately, but your flowers are still growing because you invested in a sprinkler. Smart Thinking!";
		messages [6].negResultMsg = "There has been so little water lately that your flowers have actually gone down one stage! If you had a sprinkler, this drought wouldn't have impacted your flowers!";

		messages [7].type = eventType.infestation;
		messages [7].posResultMsg = "Your pesticide has protected your flowers from bugs!";
		messages [7].negResultMsg = "Without any pesticide, your garden has been infested by bugs. You pay 1000 renewable energy credits to remove them.";

		messages [8].type = eventType.canadianWinter;
		messages [8].posResultMsg = string.Empty;
		messages [8].negResultMsg = "The harsh winter climate of the Great White North has cost you 300 renewable energy credits to de ice your garden.";

        messages [9].type = eventType.illegalPesticide;
        messages [9].posResultMsg = "You have passed the random inspection of your garden.";
		messages [9].negResultMsg = "DDT is illegal and harmful to the environment! You have been fined 5000 renewable energy credits and we have confiscated your DDT! ";

		messages [10].type = eventType.solarFlare;
		messages [10].posResultMsg = string.Empty;
		messages [10].negResultMsg = "Oh no! Your garden has been affected by a solar flare! You have lost one of every kind of your flowers. Except your sunflowers, they love the sun!";
		
	}
}


public class EventVals {
	public eventType type = eventType.none; // eventType
	public string posResultMsg = string.Empty; // msg if the player posisitions resulted in a good situation
	public string negResultMsg = string.Empty; // msg if the event resulted in a bad situation
}
