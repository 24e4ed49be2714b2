/*
 * Runs the upgrade shop, where three buttons buy more depth, more catch capacity and a higher
 * offline earn rate, each paid from the BaitScript found under the hook. Every purchase subtracts
 * the price from the bait's earnings and raises the price by a growing multiplier. It then writes
 * the new values and money to PlayerPrefs and hands the upgrade to MoveScript or BaitScript. After
 * each purchase, and in Start, any button whose price exceeds the money is made non-interactive.
 * The Set methods recompute interactability from current earnings, and SetEarnings refreshes the
 * money label.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonScript : MonoBehaviour
{

    public Text textEarnings;

    MoveScript moveScript;
    BaitScript baitScript;
    public FishController fishController;

    public GameObject hook;

    public Text DepthValue;
    public Text DepthPrice;
    public Text MaxCatchPrice;
    public Text StrengthValue;

    public Text offlineEarnPriceText;
    public Text offlineEarnValueText;

    public Button lengthButton;
    public Button strengthButton;
    public Button offlineEarnButton;

    public int lengthPrice = 120;
    public int lengthValue = 30;
    public int strengthPrice = 120;
    public int strengthValue = 3; //the hook starts with strenghtValue 3

    public int offlineEarnPrice = 120;
    public int offlineEarnValue = 3;



    void Start()
    {
        DepthPrice.text = "$" + lengthPrice.ToString();
        DepthValue.text = lengthValue.ToString() + "m";

        MaxCatchPrice.text = "$" + strengthPrice.ToString();
        StrengthValue.text = strengthValue.ToString() + " Fishes";

        offlineEarnPriceText.text = "$" +  offlineEarnPrice.ToString();
        offlineEarnValueText.text = "+$" +  offlineEarnValue.ToString() + "/min";


        // MoveScript is taken from the hook itself and BaitScript from the hook or one of its
        // children; every purchase handler relies on both references.
        moveScript = hook.gameObject.GetComponent<MoveScript>();
        baitScript = hook.gameObject.GetComponentInChildren<BaitScript>();

        // Buttons are disabled here and after purchases; SetDepthButton, SetStrengthButton and
        // SetEarnPerMin enable them again once the earnings cover their price.
        if (baitScript.earnings < lengthPrice)
            {
                lengthButton.interactable = false;
            }
        if (baitScript.earnings < strengthPrice)
            {
                strengthButton.interactable = false;
            }
        if(baitScript.earnings < offlineEarnPrice)
            {
                offlineEarnButton.interactable = false;
            }
    }
   
    public float lMultiplier = 1.25f;
    public void onClickDepth() 
    {

        if (baitScript.earnings >= lengthPrice)
        {
            // Each depth purchase adds 7 to the hook's initialSpeed and 10 m to the shown length;
            // updateLength receives the new length after the save.
            moveScript.initialSpeed = moveScript.initialSpeed + 7;

            lengthValue = lengthValue + 10;
            DepthValue.text = lengthValue + "m";

            baitScript.earnings = baitScript.earnings - lengthPrice;
            textEarnings.text = "$ " + baitScript.earnings;

            // The price grows by the current multiplier, truncated to int, and the multiplier
            // climbs 0.01 per purchase: 120 becomes 150 (x1.25), then 189 (x1.26), then 240
            // (x1.27).
            lengthPrice = (int) (lengthPrice * lMultiplier);
            lMultiplier += 0.01f;
            DepthPrice.text = "$ " + lengthPrice;

            PlayerPrefs.SetInt("LengthValue", lengthValue);
            PlayerPrefs.SetInt("LengthPrice",lengthPrice); 
            PlayerPrefs.SetInt("Money", baitScript.earnings);
            PlayerPrefs.SetFloat("LengthMultiplier", lMultiplier);
            PlayerPrefs.Save();

            moveScript.updateLength(lengthValue);

            // All three buttons are rechecked because the money they share has just dropped; these
            // checks only disable buttons.
            if (baitScript.earnings < lengthPrice)
            {
                lengthButton.interactable = false;
            }
            if (baitScript.earnings < strengthPrice)
            {
                strengthButton.interactable = false;
            }
            if(baitScript.earnings < offlineEarnPrice)
            {
                offlineEarnButton.interactable = false;
            }

        }
    }

    public float sMultiplier = 1.25f;
    public void onClickStrength()
    {
        if (baitScript.earnings >= strengthPrice)
        {
            // The new level comes from the bait's current maxCatch plus one rather than from this
            // field, so it follows whatever BaitScript loaded from PlayerPrefs.
            strengthValue = baitScript.maxCatch + 1;

            StrengthValue.text = strengthValue + " Fishes";

            baitScript.earnings = baitScript.earnings - strengthPrice;
            textEarnings.text = "$ " + baitScript.earnings;

            strengthPrice = (int)(strengthPrice * sMultiplier);
            sMultiplier += 0.01f;            
            MaxCatchPrice.text = "$ " + strengthPrice;

            PlayerPrefs.SetInt("StrengthValue",strengthValue);
            PlayerPrefs.SetInt("StrengthPrice",strengthPrice);
            PlayerPrefs.SetInt("Money", baitScript.earnings);
            PlayerPrefs.SetFloat("StrengthMultiplier", sMultiplier);
            PlayerPrefs.Save();

            // Runs after saving; updateMaxCatch adds one hinge for the extra fish and rebuilds the
            // bait's joint list.
            baitScript.updateMaxCatch(strengthValue);

            if (baitScript.earnings < lengthPrice)
            {
                lengthButton.interactable = false;
            }
            if (baitScript.earnings < strengthPrice)
            {
                strengthButton.interactable = false;
            }
            if(baitScript.earnings < offlineEarnPrice)
            {
                offlineEarnButton.interactable = false;
            }

        }
    }

    public float oMultiplier = 1.25f;
    public void onClickOfflineEarn() // add $ per min
    {
        if (baitScript.earnings >= offlineEarnPrice)
        {
            // Starts from the saved rate rather than the field; PlayerPrefs.GetInt returns 0 for a
            // missing key, so a first purchase without a save gives 1 per minute.
            offlineEarnValue = PlayerPrefs.GetInt("OfflineEarnValue");

            offlineEarnValue++;

            offlineEarnValueText.text = "+$" + offlineEarnValue.ToString() + "/min";

            baitScript.earnings = baitScript.earnings - offlineEarnPrice;
            textEarnings.text = "$ " + baitScript.earnings;

            offlineEarnPrice = (int)(offlineEarnPrice * oMultiplier);
            oMultiplier += 0.01f;
            offlineEarnPriceText.text = "$ " + offlineEarnPrice;

            PlayerPrefs.SetInt("OfflineEarnValue", offlineEarnValue);
            PlayerPrefs.SetInt("OfflineEarnPrice",offlineEarnPrice);
            PlayerPrefs.SetInt("Money", baitScript.earnings);
            PlayerPrefs.SetFloat("OfflineEarnMultiplier", oMultiplier);
            PlayerPrefs.Save();

            // Hands the new rate to BaitScript so it matches the value just saved.
            baitScript.earnPerMin = offlineEarnValue;

            if (baitScript.earnings < lengthPrice)
            {
                lengthButton.interactable = false;
            }
            if (baitScript.earnings < strengthPrice)
            {
                strengthButton.interactable = false;
            }
            if(baitScript.earnings < offlineEarnPrice)
            {
                offlineEarnButton.interactable = false;
            }

        }
    }

    public void SetDepthButton()
    {
        lengthButton.interactable = baitScript.earnings >= lengthPrice;
    }

    public void SetStrengthButton()
    {
        strengthButton.interactable = baitScript.earnings >= strengthPrice;
    }    

    public void SetEarnPerMin()
    {
        offlineEarnButton.interactable = baitScript.earnings >= offlineEarnPrice;
    }

    public void SetEarnings()
    {
        textEarnings.text = "$ " + baitScript.earnings;
    }
   
}
