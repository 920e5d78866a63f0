using UnityEngine;
using UnityEngine.UI;

public class StoreItemFlower : MonoBehaviour {
	// cost of this item - it will set the coin value in start

    public FlowerType flowerType;
    public string itemName;
	public int cost;
    public string subtitleText;

	public Text priceTagText;
    public Text subText;
    public Text sellForText;

    public Image flowerIcon;

	// reference the world state
	WorldState ws;
    public Button thisButton;

    void Start() {
		ws = WorldState.Instance; // get reference to the world state singleton
		priceTagText.text = cost.ToString ();
        subText.text = subtitleText;

	}

	void Update()  {
        if (thisButton != null) {
            // Flowers can be bought repeatedly, so only cash is checked.
            if (ws.getCash() < cost) {
                thisButton.interactable = false;
            } else {
                thisButton.interactable = true;
            }
        }
    }
}
