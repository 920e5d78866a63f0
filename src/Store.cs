/*
 * Shows and hides the store panel through its CanvasGroup, switching scrolling and flower taps in
 * WorldState to match.
 */
using UnityEngine;
using UnityEngine.UI;

// Handles the opening / closing of the store object

public class Store : MonoBehaviour {
	WorldState ws;
    CanvasGroup storeGroup;
    

	// Use this for initialization
	void Start () {
        ws = WorldState.Instance;
        storeGroup = GameObject.Find("Store-Panel").GetComponent<CanvasGroup>();
        closeStore();

    }
    
    public void Purchase(GameObject item) {
		ws.Purchase(item);
		closeStore ();
        // closeStore has just re-enabled flower taps, so this call leaves them off after a
        // purchase while scrolling stays on.
        ws.setFlowersInteractible(false);
	}

    public void OpenStore() {
        storeGroup.alpha = 1.0f;
        storeGroup.interactable = true;
        storeGroup.blocksRaycasts = true;
        ws.enableScreenScrolling(false);
        ws.setFlowersInteractible(false);
    }
    public void closeStore() {
        storeGroup.alpha = 0.0f;
        storeGroup.interactable = false;
        storeGroup.blocksRaycasts = false;
        ws.enableScreenScrolling(true);
        ws.setFlowersInteractible(true);
    }
}
