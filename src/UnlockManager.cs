/*
 * Runs the ball-colour shop and the unlock rules for colours and player models, all kept in
 * PlayerPrefs. On the colour scene, Start loads the saved index, and Next/PreviousColour cycle it
 * with wrap-around. UpdateColour then shows the colour with its gem cost, or SELECT if owned.
 * SelectColourClicked saves an owned colour and returns to the menu, or buys a locked one when
 * Gems cover the cost. Index 0 is always unlocked; any other index needs its unlock key set to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UnlockManager : MonoBehaviour 
{
    [SerializeField]
    private Color[] possibleColours;

    [SerializeField]
    private Image imageHamsterBall;

    [SerializeField]
    private TextMeshProUGUI labelSelect;

    [SerializeField]
    private TextMeshProUGUI labelGemCost;

    private int currentSelectedColour;
    private MainMenuManager mainMenuManager;

    // Use this for initialization
    void Start () 
    {
        // mainMenuManager and the shown colour are set up only on this scene.
        if (Application.loadedLevelName == "Customise Hamster Ball Colour")
        {
            // When nothing is saved this reads 0, which is always unlocked.
            currentSelectedColour = PlayerPrefs.GetInt("Hamster Ball Colour");

            mainMenuManager = GetComponent<MainMenuManager>();
            mainMenuManager.UpdateTotalGems();

            UpdateColour();
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    private void UpdateColour()
    {
        imageHamsterBall.color = possibleColours[currentSelectedColour];

        bool owned = IsColourUnlocked(currentSelectedColour);
        if (!owned)
        {
            labelGemCost.gameObject.SetActive(true);
            labelGemCost.text = GetColourCost(currentSelectedColour).ToString();
        }
        else
        {
            labelGemCost.gameObject.SetActive(false);
        }

        string selectText = owned ? "SELECT" : "UNLOCK";
        labelSelect.text = selectText;
    }

    public void NextColour()
    {
        // Wraps around: with 5 colours, 4 goes to 0, and PreviousColour takes 0 to 4.
        currentSelectedColour++;

        if(currentSelectedColour >= possibleColours.Length)
        {
            currentSelectedColour = 0;
        }

        UpdateColour();
    }

    public void PreviousColour()
    {
        currentSelectedColour--;

        if(currentSelectedColour < 0)
        {
            currentSelectedColour = possibleColours.Length - 1;
        }

        UpdateColour();
    }

    /// <summary>
    /// An owned colour is saved and the main menu opens. A locked colour is bought when Gems are at
    /// least its cost, and the display, gem total and unlock sound then update; the colour is saved
    /// only on a later SELECT.
    /// </summary>
    public void SelectColourClicked()
    {
        bool owned = IsColourUnlocked(currentSelectedColour);
        if (owned)
        {
            PlayerPrefs.SetInt("Hamster Ball Colour", currentSelectedColour);
            mainMenuManager.GoToScene("Main Menu");
        }
        else if (CanAffordColour(currentSelectedColour))
        {
            UnlockColour(currentSelectedColour);

            UpdateColour();

            // Update gem int of main menu
            mainMenuManager.UpdateTotalGems();

            // Play unlock audio
            mainMenuManager.PlayAudioUnlock();
        }
        else
        {
            mainMenuManager.PlayAudioError();
        }
    }

    /// <summary>
    /// Models 6 and 7 cost 500 gems and 8 to 10 cost 1000; every other number costs 100.
    /// </summary>
    public static int GetPlayerModelCost(int number)
    {
        switch (number)
        {
            case 6:
            case 7:
                return 500;
            case 8:
            case 9:
            case 10:
                return 1000;

            default:
                return 100;
        }
    }

    /// <summary>
    /// Every colour costs a flat 100 gems, whatever its index.
    /// </summary>
    public static int GetColourCost(int number)
    {

        return 100;

    }

    public static string GetPlayerModelName(int number)
    {
        switch (number)
        {
            case 0:
                return "Hammy";

            case 1:
                return "Sooty";

            case 2:
                return "Panda";

            case 3:
                return "Carrot";

            case 4:
                return "Dusty";

            case 5:
                return "Coco";

            case 6:
                return "Pinky";

            case 7:
                return "Crimson";

            case 8:
                return "Patchwork";

            case 9:
                return "Poly";

            case 10:
                return "Tiny";

            default:
                // Numbers outside 0 to 10 use their digits as the name.
                return number.ToString();
        }
    }

    public static bool CanAffordModel(int number)
    {
        return PlayerPrefs.GetInt("Gems") >= GetPlayerModelCost(number);
    }

    public static bool CanAffordColour(int number)
    {
        return PlayerPrefs.GetInt("Gems") >= GetColourCost(number);
    }

    public static bool IsModelUnlocked(int number)
    {
        if (number == 0)
        {
            return true;
        }

        // The key is the prefix followed by the number, as in ModelUnlocked3; a missing key reads
        // 0, which means locked.
        return PlayerPrefs.GetInt("ModelUnlocked" + number) == 1;
    }

    public static bool IsColourUnlocked(int number)
    {
        if(number == 0)
        {
            return true;
        }

        return PlayerPrefs.GetInt("ColourUnlocked" + number) == 1;
    }

    /// <summary>
    /// Subtracts the cost and floors Gems at 0, so 60 gems buying a 100-gem model leaves 0; then it
    /// sets the unlock key. Affordability is checked by the caller, as SelectColourClicked does for
    /// colours.
    /// </summary>
    public static void UnlockModel(int number)
    {
        // Reduce gem amount
        int gems = PlayerPrefs.GetInt("Gems");
        gems -= GetPlayerModelCost(number);
        if (gems < 0)
        {
            gems = 0;
        }

        PlayerPrefs.SetInt("Gems", gems);
        PlayerPrefs.SetInt("ModelUnlocked" + number, 1);
    }

    public static void UnlockColour(int number)
    {
        // Reduce gem amount
        int gems = PlayerPrefs.GetInt("Gems");
        // Uses the same floor at 0 as UnlockModel, with the flat colour cost.
        gems -= GetColourCost(number);
        if (gems < 0)
        {
            gems = 0;
        }

        PlayerPrefs.SetInt("Gems", gems);
        PlayerPrefs.SetInt("ColourUnlocked" + number, 1);
    }
}
