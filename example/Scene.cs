// The engine's part: the scene that the scripts look up by tag and name, made in code, with blank
// placeholder sprites and clips (see ../shared/jobs.md, "The scene").
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the whole scene in code. Because Engine calls scripts in the order objects were created,
/// the order of the steps below is also the order of Awake, Start and Update.
/// </summary>
public static class Scene {
	// Steps, by FlowerType; a flower sells for up to twice its cost when it is ready.
	static int[] flowerCosts = { 50, 100, 150, 200, 300 };
	/// <summary>
	/// Seconds spent in each of the six growth stages, by stage index.
	/// </summary>
	static float[] stageTimes = { 20, 30, 40, 60, 90, 120 };
	/// <summary>
	/// Resale at each stage in quarters of the flower's cost. The fourth stage (8 quarters) pays
	/// twice the cost.
	/// </summary>
	static int[] resaleQuarters = { 1, 2, 4, 8, 4, 1 };
	static string[] clipNames = { "clip-0", "winter", "dogs", "bugs", "heat", "inspector", "clip-6", "shower", "storm", "cheer" };

	public static void Build () {
		// WorldState first: it must hear of each event before PopUpGui does.
		WorldState ws = make ("WorldState", null).AddComponent<WorldState> ();
		ws.daisyPrefab = flower (FlowerType.Daisy);
		ws.gardeniaPrefab = flower (FlowerType.Gardenia);
		ws.happyPrefab = flower (FlowerType.Happy);
		ws.rosePrefab = flower (FlowerType.Rose);
		ws.sunflowerPrefab = flower (FlowerType.Sunflower);
		ws.placeFlower = make ("Marker", null);
		ws.placeFlower.AddComponent<PlacementScript> ();
		ws.placeFlower.AddComponent<Collider2D> ().size = new Vector2 (2, 2);
		ws.placeFlower.AddComponent<SpriteRenderer> ().sprite = sprite ("marker");
		// Taken out of the scene, so the marker appears only through Instantiate copies. Those
		// copies carry the 2 by 2 collider that Physics2D.Raycast tests taps against.
		Engine.Prefab (ws.placeFlower);

		GameObject camera = make ("Main Camera", null);
		camera.AddComponent<Camera> ();
		// With orthographicSize 5 on a 1280 by 720 screen, the view spans about x 2.6 to 20.4 and
		// y -5 to 5 around this point.
		camera.transform.position = new Vector3 (11.5f, 0, -10);

		make ("Garden", null, "_flowersHolder").AddComponent<ScrollScript> ();

		GameObject hud = make ("HUD", null);
		text ("Money", hud, "", "_moneydisplay");
		text ("Time-Left", hud, "", "_timeleftdisplay");
		GameObject prompt = make ("Placement-Prompt", hud, "_placementprompt");
		prompt.AddComponent<CanvasGroup> ();
		text ("Prompt-Text", prompt, "TAP A SPOT TO PLANT YOUR FLOWER");
		// One HUD image per ItemType, tagged with the item's name and disabled, so Show lists it
		// only after some script enables it.
		foreach (ItemType item in Enum.GetValues<ItemType> ()) {
			Image image = make (item + "-Image", hud, item.ToString ()).AddComponent<Image> ();
			image.sprite = sprite (item.ToString ().ToLower ());
			image.enabled = false;
		}

		GameObject storePanel = make ("Store-Panel", null);
		storePanel.AddComponent<CanvasGroup> ();
		Store store = storePanel.AddComponent<Store> ();
		button ("Open-Store", hud, store.OpenStore);
		button ("Cheat", hud, ws.cheater);
		// Shares its tag with the HUD's Money text. A single-object lookup by tag returns the
		// first live match in creation order, which is the HUD one.
		text ("Store-Money", storePanel, "", "_moneydisplay");
		button ("Close-Store", storePanel, store.closeStore);
		// Item prices rise by enum order: the first ItemType costs 100, the second 150, and so on.
		int itemCost = 100;
		foreach (ItemType item in Enum.GetValues<ItemType> ()) {
			Button b = button (item.ToString (), storePanel, null);
			// Each iteration has its own b, so every button buys its own item.
			b.onClick.AddListener (() => store.Purchase (b.gameObject));
			StoreItem si = b.gameObject.AddComponent<StoreItem> ();
			si.cost = itemCost;
			si.itemType = item;
			si.priceTagText = text (item + "-Price", b.gameObject, "");
			itemCost += 50;
		}
		foreach (FlowerType type in Enum.GetValues<FlowerType> ()) {
			Button b = button (type.ToString (), storePanel, null);
			b.onClick.AddListener (() => store.Purchase (b.gameObject));
			StoreItemFlower sif = b.gameObject.AddComponent<StoreItemFlower> ();
			sif.flowerType = type;
			sif.itemName = type.ToString ().ToUpper ();
			// Indexed by the FlowerType's numeric value, so a value outside 0 to 4 throws
			// IndexOutOfRangeException here.
			sif.cost = flowerCosts [(int)type];
			// For example, a Rose at 150 reads "SELLS FOR UP TO 300".
			sif.subtitleText = "SELLS FOR UP TO " + sif.cost * 2;
			sif.priceTagText = text (type + "-Price", b.gameObject, "");
			sif.subText = text (type + "-Subtitle", b.gameObject, "");
			sif.thisButton = b;
		}

		GameObject info = make ("Flower-Popup", null);
		CanvasGroup infoGroup = info.AddComponent<CanvasGroup> ();
		// Alpha 0 makes Host treat Sell and Dismiss as hidden, so they can't be pressed until
		// something raises it.
		infoGroup.alpha = 0f;
		infoGroup.interactable = false;
		infoGroup.blocksRaycasts = false;
		FlowerInfoPopup popup = info.AddComponent<FlowerInfoPopup> ();
		popup.daisySprite = sprite ("daisy-icon");
		popup.gardeniaSprite = sprite ("gardenia-icon");
		popup.happySprite = sprite ("happy-icon");
		popup.roseSprite = sprite ("rose-icon");
		popup.sunflowerSprite = sprite ("sunflower-icon");
		popup.flowerIcon = make ("Flower-Icon", info).AddComponent<Image> ();
		popup.flowerName = text ("Flower-Name", info, "");
		popup.growthsStage = text ("Growth-Stage", info, "");
		popup.readyInText = text ("Ready-In", info, "");
		popup.sellForText = text ("Sell-For", info, "");
		button ("Sell", info, popup.Sell);
		button ("Dismiss", info, popup.Dismiss);

		PopUpGui gui = make ("Event-Canvas", null).AddComponent<PopUpGui> ();
		gui.eventPanel = make ("Event-Panel", null);
		// The stub's AddComponent puts a RectTransform in place of the panel's Transform, keeping
		// its parent.
		gui.eventPanel.AddComponent<RectTransform> ();
		// No listener is attached here.
		button ("Dismiss-Button", gui.eventPanel, null);
		text ("EventMsgPopup", make ("Text-Panel", gui.eventPanel), "");
		Engine.Prefab (gui.eventPanel);

		GameObject events = make ("Event-Manager", null);
		events.AddComponent<AudioSource> ();
		EventManager em = events.AddComponent<EventManager> ();
		// One blank clip per name, in clipNames order.
		em.audioClips = Array.ConvertAll (clipNames, n => new AudioClip { name = n });

		GameObject meter = make ("Step-Meter", null);
		TestFitnessAPI api = meter.AddComponent<TestFitnessAPI> ();
		// The host's "slide" command sets this slider.
		api.HoursSlider = make ("Hours-Slider", meter).AddComponent<Slider> ();
		api.StepsMeterText = text ("Steps-Text", meter, "");
		button ("Get-Steps", meter, api.getSteps);
		button ("Steps-Cheat", meter, api.cheater);
	}

	// A flower prefab with six stages, its resale rising to the ready stage and falling after.
	static GameObject flower (FlowerType type) {
		// Tagged "flower" and removed from the scene at the end, so only its Instantiate copies
		// are seen.
		GameObject go = make (type.ToString (), null, "flower");
		go.AddComponent<SpriteRenderer> ();
		go.AddComponent<Collider2D> ().size = new Vector2 (2, 2);
		Flower f = go.AddComponent<Flower> ();
		f.flowerType = type;
		f.flowerStages = new Flower.FlowerStage[stageTimes.Length];
		for (int i = 0; i < stageTimes.Length; i++) {
			f.flowerStages [i] = new Flower.FlowerStage ();
			f.flowerStages [i].stageTime = stageTimes [i];
			// Integer arithmetic: a Rose costing 150 resells for 150 * 1 / 4 = 37 at stage 0 and
			// 150 * 8 / 4 = 300 at stage 3.
			f.flowerStages [i].resaleValue = flowerCosts [(int)type] * resaleQuarters [i] / 4;
			f.flowerStages [i].flowerSprite = sprite (type.ToString ().ToLower () + "-" + i);
		}
		Engine.Prefab (go);
		return go;
	}

	static GameObject make (string name, GameObject parent, string tag = "Untagged") {
		GameObject go = new GameObject (name);
		go.tag = tag;
		// A null or destroyed parent is false as a bool, so the object stays at the root.
		if (parent) go.transform.SetParent (parent.transform);
		return go;
	}

	static Text text (string name, GameObject parent, string value, string tag = "Untagged") {
		Text t = make (name, parent, tag).AddComponent<Text> ();
		t.text = value;
		return t;
	}

	static Button button (string name, GameObject parent, Action click) {
		Button b = make (name, parent).AddComponent<Button> ();
		if (click != null) b.onClick.AddListener (click);
		return b;
	}

	static Sprite sprite (string name) {
		// A Sprite is not a GameObject, so it never enters the scene.
		return new Sprite { name = name };
	}
}
