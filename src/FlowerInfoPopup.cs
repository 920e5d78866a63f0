/*
 * Shows a details panel for whichever flower raised Flower.OnTouched. It makes the CanvasGroup
 * visible and clickable and switches off flower taps and screen scrolling through WorldState.
 * While the panel is visible, each frame refreshes the resale value, a one-based stage number and
 * a countdown. Dismiss hides the panel and restores input, and Sell sells the shown flower before
 * dismissing.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[RequireComponent(typeof(CanvasGroup))]
public class FlowerInfoPopup : MonoBehaviour
{
    WorldState ws;
    Flower flower;

    CanvasGroup canvasGroup;
    public Sprite daisySprite;
    public Sprite happySprite;
    public Sprite gardeniaSprite;
    public Sprite sunflowerSprite;
    public Sprite roseSprite;

    public Image flowerIcon;
    public Text flowerName;
    public Text growthsStage;
    public Text readyInText;
    public Text sellForText;


    void OnEnable()
    {
        Flower.OnTouched += displayFlowerInfo;
    }

    void OnDisable()
    {
        Flower.OnTouched -= displayFlowerInfo;
    }


    // Use this for initialization
    void Start()
    {
        ws = WorldState.Instance;
        canvasGroup = GetComponent<CanvasGroup>();
    }

    // Update is called once per frame
    void Update()
    {
        // An alpha of exactly 1 is what displayFlowerInfo sets, so it serves as the visible flag.
        if (flower && canvasGroup.alpha == 1.0f)
        {
            sellForText.text = flower.ResaleValue.ToString();
            growthsStage.text = "GROWTH STAGE " + (flower.Stage+1);

            double stillToGrowSeconds = 0;
            string timeLeftText = string.Empty;
            // The last three stages count as grown, so the countdown runs to the final stage (DEAD
            // IN); before them it runs to stage Length-3 (READY IN). With 6 stages, at stage 1 it
            // sums stages 1 and 2, and at stage 3 it sums stages 3 and 4.
            if (flower.Stage >= (flower.flowerStages.Length - 3))
            {
                for (int i = flower.Stage; i < flower.flowerStages.Length - 1; i++)
                {
                    stillToGrowSeconds += flower.flowerStages[i].stageTime;
                }
                readyInText.text = "DEAD IN ";
            }
            else
            {
                for (int i = flower.Stage; i < flower.flowerStages.Length - 3; i++)
                {
                    stillToGrowSeconds += flower.flowerStages[i].stageTime;
                }
                readyInText.text = "READY IN ";
            }
            
            // Subtracting the time already spent in the current stage, then clamping at 0, keeps
            // an overdue stage from showing a negative time.
            stillToGrowSeconds -= (DateTime.UtcNow - flower.Data.stageStartTime).TotalSeconds;

            if (stillToGrowSeconds < 0)
            {
                stillToGrowSeconds = 0;
            }
            
            // Truncated to whole seconds; only the largest nonzero unit is shown, so 3700 s reads
            // "1 HOURS".
            TimeSpan timeleft = new TimeSpan(0, 0, (int)stillToGrowSeconds);
            timeLeftText = timeleft.Seconds + " SEC";
            
            if (timeleft.Minutes != 0)
            {
                timeLeftText = timeleft.Minutes + " MIN";
            }
            if (timeleft.Hours != 0)
            {
                timeLeftText = timeleft.Hours + " HOURS";
            }
            if (timeleft.Days != 0)
            {
                timeLeftText = timeleft.Days + " DAYS";
            }
            
            readyInText.text += timeLeftText;
            
        }
    }

    void displayFlowerInfo(Flower fb)
    {
        // Flower taps and scrolling stay off until Dismiss turns them back on.
        ws.setFlowersInteractible(false);
        ws.enableScreenScrolling(false);
        canvasGroup.alpha = 1.0f;
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;
        flower = fb;

        switch (fb.flowerType)
        {
            case FlowerType.Daisy: flowerIcon.sprite = daisySprite;
                flowerName.text = "DAISY";
                break;
            case FlowerType.Gardenia: flowerIcon.sprite = gardeniaSprite;
                flowerName.text = "GARDENIA";
                break;
            case FlowerType.Happy: flowerIcon.sprite = happySprite;
                flowerName.text = "HAPPY";
                break;
            case FlowerType.Rose: flowerIcon.sprite = roseSprite;
                flowerName.text = "ROSE";
                break;
            case FlowerType.Sunflower: flowerIcon.sprite = sunflowerSprite;
                flowerName.text = "SUNFLOWER";
                break;
        }
    }

    public void Dismiss()
    {
        flower = null;
        canvasGroup.alpha = 0.0f;
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
        ws.setFlowersInteractible(true);
        ws.enableScreenScrolling(true);
    }

    public void Sell()
    {
        // Must run before Dismiss, which clears flower.
        ws.sellFlower(flower);
        Dismiss();
    }

}
