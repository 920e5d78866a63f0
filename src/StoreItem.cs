using UnityEngine;
using UnityEngine.UI;

public class StoreItem : MonoBehaviour {
	// cost of this item - it will set the coin value in start
	public int cost;

    public ItemType itemType;

    public Text priceTagText;

    Button thisButton;

	// reference the world state
	WorldState ws;

	// Use this for initialization
	void Start () {
		ws = WorldState.Instance; // get reference to the world state singleton
		priceTagText.text = cost.ToString ();
        thisButton = gameObject.GetComponent<Button>();

	}

	void Update()  {
        if (thisButton != null) { 
            // The button is disabled when the player cannot afford the item or already owns one of
            // that type.
            if (ws.getCash() < cost || ws.hasItem(itemType)) {
                thisButton.interactable = false;
            } else {
                thisButton.interactable = true;
            }
        }
    }
}
