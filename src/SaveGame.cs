using UnityEngine;

[System.Serializable]
public class SaveGame  {

	public int flowers = 0;
    public int spent = 0;
	public double startTime = 0;
	public double timeSinceStart = 0;
    public double nextActionTime = 0;
    public double nextEvent = 0;

    /// <summary>
    /// The inspector is expected to size inventory to five bools, one per item flag.
    /// </summary>
    public bool[] spots_avail;
	public float[] spots;
    public bool[] spotsAvail;

    public bool newGame = true;

	// Inventory of the Plants in the garden
	public FlowerData[] flowersInGarden;
	
    // Inventory of Items Purchased
    public bool[] inventory = new bool[5];
	
}
