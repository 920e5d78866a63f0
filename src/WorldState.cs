using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public enum FlowerType { Daisy, Gardenia, Happy, Rose, Sunflower };

public enum ItemType { Tarp, Fence, Sprinkler, DDT, EnviroPesticide };

public enum eventType { none = -1, springShower, sunshine, gardeningContestWin, goodSoil, storm, dogs, drought, infestation, canadianWinter, illegalPesticide, solarFlare }

/// <summary>
/// Stores the state of the game world (called World State)
/// use: find the instance of this script to find out things about the game
/// </summary>
public class WorldState : MonoBehaviour {
	private static WorldState instance;

	// flower Prefabs for spawning
	public GameObject daisyPrefab;
	public GameObject happyPrefab, gardeniaPrefab, rosePrefab, sunflowerPrefab;
	private GameObject flowersHolder;

	// time-based tracking
	public int spent;
	private double startTime;
	public double timeSinceStart;
	private double nextActionTime;
	private double nextEvent;
	/// <summary>
	/// The size must match the five ItemType values.
	/// </summary>
	public bool[] inventory = new bool[5];
	// time-based events
	public delegate void TenMinutes ();
	public static event TenMinutes TimePasses;

	// Game values
	public int flowers = 1;
	public int maxFlowers = 15;

	double periodForSteps = 2.0f; // every 2 seconds
	double periodForEvents = 10; // every 10 seconds

	// value displays
	public Text[] moneyDisplay;

	// placement
	public GameObject placeFlower;
	//placement prompt
	public GameObject flowerOne;
	float[] spots;
	private bool[] spots_avail;
	public int currentScreen = 0;
	private List<GameObject> placementItems = new List<GameObject> ();

	//buying flower instance
	private FlowerType currentPurchaseFlowerType; //wildly inconvenient way of storing the flower that is to be bought
	private int currentFlowerCost;
	private CanvasGroup placementPrompt;

	// save game
	public bool newGame = true; // a new game?

	public SaveGame save = new SaveGame();

	int stepCount;

	public static WorldState Instance { get { return instance; } }


	// Use this for initialization
	void Awake () {
		// assure singleton
		if (instance == null) {
			// The first instance becomes the shared one, and any later copy destroys its own
			// GameObject.
			instance = this;
		} else if (instance != this) {
			Destroy (gameObject);
		}

        Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
    }
	void Start () {
		FitnessAPI.Initialize ();

		// Steps refresh only every 10 seconds, so cash shown can lag behind what the fitness
		// service reports.
		InvokeRepeating ("updateSteps", 0f, 10.0f);

		if (newGame) { // if its a new game
			newGame = false;
			startTime = FitnessAPI.getTimeStampNow ();
		}

		nextActionTime = FitnessAPI.getTimeStampNow () + periodForSteps;

		GameObject[] moneys = GameObject.FindGameObjectsWithTag ("_moneydisplay");

		moneyDisplay = new Text[moneys.Length];
		for (int i = 0; i < moneys.Length; i++) {
			moneyDisplay [i] = moneys [i].GetComponent<Text> ();
		}



		flowersHolder = GameObject.FindWithTag ("_flowersHolder");

		placementPrompt = GameObject.FindWithTag ("_placementprompt").GetComponent<CanvasGroup>();
		hidePrompt ();
		// Spots must exist before UpdateGame spawns saved flowers, because spawnFlower positions
		// them from spots. The saved availability then replaces the fresh all-true flags.
		findSpots ();


		// Reading the save after startTime is set means a saved game overwrites the new start
		// time, so steps keep counting from the original start.
		ReadSave ();
		if (!save.newGame) UpdateGame ();
	}

	public int getCash () {
		// Spent can go negative through contest wins, sales and refunds, which raises cash above
		// the step count. For example, 1200 steps with 300 spent gives 900.
		return stepCount - spent;
	}

	private void updateSteps () {
		// Steps are counted from the game's start time, so cash covers the whole game and not just
		// this session.
		stepCount = FitnessAPI.getSteps (startTime, FitnessAPI.getTimeStampNow ());
	}

	void Update () {	

		//cash

		for (int i = 0; i < moneyDisplay.Length; i++) {
			moneyDisplay [i].text = "" + getCash ();
		}

		// if theres a nextactiontime, check it
		double ts = FitnessAPI.getTimeStampNow ();

		timeSinceStart = ts - startTime;

		// Clamping spent here keeps cash at zero or above, so penalties are capped at what the
		// player holds: with 500 steps and 400 spent, a 300 winter charge makes spent 700, which
		// becomes 500 and leaves cash at 0.
		if (spent > stepCount) {
			spent = stepCount;
		}

		//if its time to check in steps and update game
		if (ts > nextActionTime) {
			nextActionTime = ts + periodForSteps;
			UpdateSave ();
			WriteSave ();
		}

		// if time for an event
		if (ts > nextEvent) {
			// The next deadline is measured from now, so intervals missed while paused are not
			// made up. nextEvent starts at 0 in a new game, so the first Update raises TimePasses
			// at once.
			nextEvent = ts + periodForEvents;

			// if there are any subscribers to the TenMinutes time event
			if (TimePasses != null) {
				Debug.Log ("Time Passes!");
				TimePasses ();
			}
		}//nextEvent if

	} // update


	void OnEnable () {
		EventManager.onGameEvent += eventAffectWorldState;
	}

	void OnDisable () {
		EventManager.onGameEvent -= eventAffectWorldState;
	}

	// used by placement to actually add flower to garden
	public void addFlower (int flowerID) {
		// This relies on the type and cost stored by Purchase, so it must only run after a flower
		// purchase has started placement.
		spawnFlower (currentPurchaseFlowerType, flowerID);
		updateMoney (currentFlowerCost);
		clearPlacement (flowerID);
		//bring back input for flowers
		setFlowersInteractible (true);
	}

	// spawns a flower object based on the data given.
	public void spawnFlower (FlowerData fdata) {
		Flower f = spawnFlower (fdata.flowerType, fdata.flowerID);
		f.Load (fdata);
	}

	// spawns a flower object and returns it as a flower instance
	public Flower spawnFlower (FlowerType flowerType, int flowerID) {
		GameObject prefab = flowerTypeToPrefab (flowerType);
		GameObject go = (GameObject)Instantiate (prefab);
		go.transform.parent = flowersHolder.transform;
		go.transform.localPosition = new Vector3 (spots [flowerID], 0.7f, 0f);
		Flower f = go.GetComponent<Flower> ();
		f.FlowerID = flowerID;
		return f;
	}

	// disables the item or makes the item unusable in terms of event responses
	public void disableItem (ItemType item) {
		Debug.Log ("Removing " + item.ToString ());

		// Inventory slots are indexed by ItemType, and each item's image is found by a tag named
		// after the enum value.
		inventory [(int)item] = false;
		GameObject itemToRemove = GameObject.FindGameObjectWithTag (item.ToString ());
		UnityEngine.UI.Image image = itemToRemove.GetComponent<UnityEngine.UI.Image> ();
		image.enabled = false;

	}

	//updates the world state (which includes money and growth of flowers)
	public void eventAffectWorldState (eventType e) {

		// Any event cancels a pending placement. Nothing has been charged yet, because money is
		// only taken in addFlower.
		foreach (GameObject ic in placementItems) {
			Destroy (ic);
		}
		placementItems.Clear ();
		hidePrompt ();

		if (e == eventType.canadianWinter) {
			spent += 300;
		} else if (e == eventType.dogs) {

			if (!hasItem (ItemType.Fence)) {

				GameObject[] flowerList = GameObject.FindGameObjectsWithTag ("flower");
				// will delete up to 3 flowers
				if (flowerList != null) {
					// At most three flowers go, taken in the order the tag search returns them.
					if (flowerList.Length > 3) {
						for (int i = 0; i < 3; i++) {
							deleteFlower (flowerList [i].GetComponent<Flower> ());
						}
					} else {
						for (int i = 0; i < flowerList.Length; i++) {
							deleteFlower (flowerList [i].GetComponent<Flower> ());
						}
					}

				}
			}

		} else if (e == eventType.drought) { //decrease the flower stage (not below 1)
			GameObject[] flowerList = GameObject.FindGameObjectsWithTag ("flower");
			// will decrease stage by 1 for all flowers
			if (!hasItem (ItemType.Sprinkler) && flowerList != null) {
				if (flowerList != null) {
					for (int i = 0; i < flowerList.Length; i++) {
						// Stage never drops below 1, and fully grown flowers are left untouched.
						if (flowerList [i] != null && flowerList [i].GetComponent<Flower> ().Stage > 1 &&
						   !flowerList [i].GetComponent<Flower> ().FullyGrown) {
							flowerList [i].GetComponent<Flower> ().Stage--;
						}
					}
				}
			}

		} else if (e == eventType.gardeningContestWin) {
			// Lowering spent adds 200 to cash.
			spent -= 200;
		} else if (e == eventType.goodSoil) {
			GameObject[] flowerList = GameObject.FindGameObjectsWithTag ("flower");
			// will increase stage by 1 for all flowers
			if (flowerList != null) {
				for (int i = 0; i < flowerList.Length; i++) {
					if (flowerList [i] != null && !flowerList [i].GetComponent<Flower> ().FullyGrown) {
						flowerList [i].GetComponent<Flower> ().Stage++;
					}
				}
			}
		} else if (e == eventType.illegalPesticide) {
			if (hasItem (ItemType.DDT)) //money penalty
				spent += 5000;
		} else if (e == eventType.infestation) {
			if (!hasItem (ItemType.DDT) && !hasItem (ItemType.EnviroPesticide)) {
				//money penalty
				spent += 1000;
			}
		} else if (e == eventType.solarFlare) {
			GameObject[] flowerList = GameObject.FindGameObjectsWithTag ("flower");
			// Sunflowers are spared. The break removes at most the first flower of each listed
			// type, so at most four flowers go.
			FlowerType[] deadFlowers = { FlowerType.Daisy, FlowerType.Gardenia, FlowerType.Happy, FlowerType.Rose };
			if (flowerList != null) {
				for (int j = 0; j < deadFlowers.Length; j++) {
					for (int i = 0; i < flowerList.Length; i++) {
						if (flowerList [i] != null && flowerList [i].GetComponent<Flower> ().flowerType == deadFlowers [j]) {
							deleteFlower (flowerList [i].GetComponent<Flower> ());
							// Destroy only takes effect at the end of the frame, so the entry is
							// nulled to keep the object from being matched again.
							flowerList [i] = null;
							break;
						}
					}
				}
			}

		}
		//spring shower grows all flowers
		else if (e == eventType.springShower) {
			GameObject[] flowerList = GameObject.FindGameObjectsWithTag ("flower");
			// will increase stage by 1 for all flowers
			if (flowerList != null) {
				for (int i = 0; i < flowerList.Length; i++) {
					if (flowerList [i] != null && !flowerList [i].GetComponent<Flower> ().FullyGrown) {
						flowerList [i].GetComponent<Flower> ().Stage++;
					}
				}
			}
		} else if (e == eventType.storm) {
			if (!hasItem (ItemType.Tarp)) {
				GameObject[] flowerList = GameObject.FindGameObjectsWithTag ("flower");
				if (flowerList != null) {
					for (int i = 0; i < flowerList.Length; i++) {
						// Only stage 1 flowers are lost to a storm.
						if (flowerList [i] != null && flowerList [i].GetComponent<Flower> ().Stage == 1) {
							deleteFlower (flowerList [i].GetComponent<Flower> ());
						}
					}
				}
			}
		} else if (e == eventType.sunshine) {
			GameObject[] flowerList = GameObject.FindGameObjectsWithTag ("flower");
			// will increase sunflower stage by 1 for all sunflowers
			if (flowerList != null) {
				for (int i = 0; i < flowerList.Length; i++) {
					if (flowerList [i] != null && flowerList [i].GetComponent<Flower> ().flowerType == FlowerType.Sunflower &&
					   !flowerList [i].GetComponent<Flower> ().FullyGrown) {
						flowerList [i].GetComponent<Flower> ().Stage++;
					}
				}
			}
		}
	}

	public void updateMoney (int cost) {
		spent += cost;
	}

	public void Purchase (GameObject stock) {
		StoreItem si = stock.GetComponent<StoreItem> ();
		StoreItemFlower sif = stock.GetComponent<StoreItemFlower> ();
		if (sif != null) { // if its a flower
			// if user doesnt have enough money for flower, it wont be erased and they cannot play
			if (sif.cost > getCash ()) { //not enough funds
				//bring back input for flowers
				setFlowersInteractible (true);
			} else { //purchase flower
				// The cost is only remembered here and is charged once the flower is placed.
				currentFlowerCost = sif.cost;
				currentPurchaseFlowerType = sif.flowerType;
				//set state to placement
				startPlaceActivity (currentPurchaseFlowerType);

			}
		} else if (si != null) { // if its an enviro item
			// An item is bought only when its cost is strictly below cash, so exact funds are not
			// enough.
			if (si.cost < getCash ()) {
				inventory [(int)si.itemType] = true;
				GameObject itemToEnable = GameObject.FindGameObjectWithTag (si.itemType.ToString ());
				UnityEngine.UI.Image image = itemToEnable.GetComponent<UnityEngine.UI.Image> ();
				image.enabled = true;

				updateMoney (si.cost);
			}
			//don't remove from store since you can buy more than one

		} // eif its an items
				
	} // purchase
	//used by other sripts to check if the player has an item
	public bool hasItem (ItemType type) {
		if (inventory == null) {
			return false;
		}
		// A loaded save may carry a null inventory, which is read as owning nothing.
		return inventory [(int)type];
	}

	//finds spots for flowers
	public void findSpots () {
		//find middle of screen
		Vector3 middle = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width / 2, Screen.height / 2, 0));
		//step size
		int row = 5;
		float step = 3.5f;

		// An even row count shifts the centre by half a step so the middle falls between two
		// spots.
		if (row % 2 == 0) {
			middle.x += step / 2;
		}

		// row / 2 is integer division, so with five per row start is middle.x - 7 and, for
		// middle.x at 0, the first row sits at -7, -3.5, 0, 3.5 and 7.
		float start = middle.x - ((row / 2) * step); //(center of row is the middle of the screen

		// There is one spot and one availability flag per allowed flower, and a FlowerID is always
		// an index into these arrays.
		spots = new float[maxFlowers];
		spots_avail = new bool[maxFlowers];
		for (int i = 0; i < spots.Length; i++) {
			if (i == 0) {//first spot
				spots [i] = start;
			} else if (i % row == 0) { //end of row
				spots [i] = spots [i - 1] + start * 2;
			} else { // not any special case
				spots [i] = spots [i - 1] + step;
			}
			spots_avail [i] = true;

		}

	} // findSpots
	//activate placement marquee (called from store)
	public void startPlaceActivity (FlowerType flowerType) {
		showPrompt ();
		//clear out any vestiges
		foreach (GameObject ic in placementItems) {
			Destroy (ic);
		}
		placementItems.Clear ();
		int index = 0;
		for (int i = 0; i < spots.Length; i++) {
			//only free spots
			if (spots_avail [i]) {
				//make a clone and install it in the garden
				placementItems.Add ((GameObject)Instantiate (placeFlower,
						new Vector3 (spots [i], 0.7f, -1), Quaternion.identity));
				// index counts only the markers added so far, so it points at the marker just
				// created while i is the spot it stands for.
				PlacementScript ps = placementItems [index].GetComponent<PlacementScript> ();
				// The marker carries the spot index that later reaches addFlower as flowerID.
				ps.Initialize (i);
				ps.transform.parent = flowersHolder.transform;
				ps.transform.localPosition = new Vector3 (spots [i],-3.5f, -1);
				index++;
			}
		}
	} // activate placement

	//once flower is placed, clear out placement marquee
	public void clearPlacement (int flowerId) {
		//clear pre-existing if
		foreach (GameObject ic in placementItems) {
			Destroy (ic);
		}
		// deals with the flower spot availability:
		spots_avail [flowerId] =  false; //mark spot as unavailable
		placementItems.Clear ();
		hidePrompt ();


	} //placement marquee clear

	public void cheater () {
		spent -= 100; //100 steps refund
	}

	// ********* save/load ********
	private void UpdateSave () {
		save.flowers = flowers;
		save.spent = spent;
		save.startTime = startTime;
		save.timeSinceStart = timeSinceStart;
		save.nextActionTime = nextActionTime;
		save.nextEvent = nextEvent;
		save.newGame = newGame;
		// Arrays are reference types, so the save shares these arrays with the live state rather
		// than holding a snapshot.
		save.spots_avail = spots_avail;
		save.inventory = inventory;
		GameObject[] flowersInScene = GameObject.FindGameObjectsWithTag ("flower");

		// Entries for tagged objects without a Flower stay null, and UpdateGame skips them.
		save.flowersInGarden = new FlowerData[flowersInScene.Length];
		for (int i = 0; i < flowersInScene.Length; i++) {
			if (flowersInScene [i].GetComponent<Flower> () != null) {
				save.flowersInGarden [i] = flowersInScene [i].GetComponent<Flower> ().Data;
			}
		}


	}

	private void UpdateGame () {
		newGame = save.newGame;
		flowers = save.flowers;
		spent = save.spent;
		startTime = save.startTime;
		timeSinceStart = save.timeSinceStart;
		nextActionTime = save.nextActionTime;
		nextEvent = save.nextEvent;
		newGame = save.newGame;
		spots_avail = save.spots_avail;
		inventory = save.inventory;
		UpdateInventory ();
		//load up the save information
		foreach (FlowerData fd in save.flowersInGarden) {
			if (fd != null)
				spawnFlower (fd);
		}	
	}

	/**
	 * Writes the current saved game object to a .game file
	 */
	private void WriteSave () {
		string path = Application.persistentDataPath + Path.DirectorySeparatorChar + "MySavedGame.game";

		//delete old file if exists
		if (File.Exists (path)) File.Delete (path);

		Debug.Log ("Writing Save Information");

		//update save 
		UpdateSave();

		File.WriteAllText (path, JsonUtility.ToJson (save));

	}

	/**
	 * Reads the game save from the .game file, if there is one
	 */
	private void ReadSave () {
		string path = Application.persistentDataPath + Path.DirectorySeparatorChar + "MySavedGame.game";

		// if the file doesn't exist, break
		// we already have a new SaveGame object
		if (!File.Exists (path)) return;

		Debug.Log ("Reading Save Data");

		try {
			SaveGame loaded = JsonUtility.FromJson<SaveGame> (File.ReadAllText (path));
			// If the JSON is unreadable or yields null, the existing SaveGame object is kept.
			if (loaded != null) save = loaded;
		} catch (ArgumentException) {
			// unreadable save, keep the new SaveGame object
		}
	}


	/**
	 * Shows the images of all items held in the inventory
	 */
	private void UpdateInventory () {

		if (inventory != null) {
			for (int i = 0; i < inventory.Length; i++) {
				if (inventory [i]) {

					GameObject itemToEnable = GameObject.FindGameObjectWithTag (((ItemType)i).ToString ());
					UnityEngine.UI.Image image = itemToEnable.GetComponent<UnityEngine.UI.Image> ();
					Debug.Log (i);
					image.enabled = true;
				}
			}
		}
	}


	public void enableScreenScrolling (bool enable) {
		if (flowersHolder != null) {
			flowersHolder.GetComponent<ScrollScript> ().scrollEnabled = enable;
		}
	}

	// flowerType to prefab mapping
	public GameObject flowerTypeToPrefab (FlowerType ft) {

		switch (ft) {
		case FlowerType.Rose:
			return rosePrefab;
		case FlowerType.Gardenia:
			return gardeniaPrefab;
		case FlowerType.Happy:
			return happyPrefab;
		case FlowerType.Sunflower:
			return sunflowerPrefab;
		case FlowerType.Daisy:
			return daisyPrefab;
		}
		// Reached for any value outside the five flower types.
		return null;
	}

	public void showPrompt () {
		placementPrompt.alpha = 1f;
	}

	public void hidePrompt () {
		placementPrompt.alpha = 0f;
	}

	public void sellFlower (Flower fb) {
		// The resale value is negated so that updateMoney lowers spent and raises cash.
		updateMoney (-fb.ResaleValue);
		deleteFlower (fb);
	}

	//helper method
	public void deleteFlower (Flower fb) {
		// Freeing the spot first lets placement offer it again.
		spots_avail [fb.FlowerID] = true;
		Destroy (fb.gameObject);
	}

	//disables or enables input for flowers that are currently on the screen
	public void setFlowersInteractible (bool enabled) {
		GameObject[] flowerList = GameObject.FindGameObjectsWithTag ("flower");
		foreach (GameObject f in flowerList) {
			Flower currentFlower = f.GetComponent<Flower> (); 
			currentFlower.Interactable = enabled;
		}
	}
}
