/*
 * Moves the hook through a string state machine. From "throwing" it sinks at initialSpeed until it
 * is length metres below its Start height, then "caughting" pulls it back up at pullSpeed. At that
 * height it stops in "collecting" and shows the collect bar. CollectMoney pays the catch into
 * BaitScript's earnings, saves them, clears the catch, refreshes the shop and returns to "idle".
 */
using UnityEngine;

/// <summary>
/// Casts the hook down to the line's length, pulls it back up while the bait catches fish, and pays
/// the catch out on collect. One world unit is one metre.
/// </summary>
public class MoveScript : MonoBehaviour
{
    public static MoveScript instance;

    public string HOOK_STATE = "idle";
    public float initialSpeed = 10f;
    public float pullSpeed = 4f;
    public int length;

    public GameObject ui;
    public GameObject collectBar;

    BaitScript baitScript;
    ButtonScript buttonScript;
    float surfaceY;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        baitScript = GetComponentInChildren<BaitScript>();
        buttonScript = ui.GetComponent<ButtonScript>();
        surfaceY = transform.position.y;

        if(PlayerPrefs.GetString("SavedGame") == "yes"){
            // A saved game without LengthValue gets GetInt's 0, so a cast reaches bottom at once.
            length = PlayerPrefs.GetInt("LengthValue");
        }else{
            length = 30;
        }
    }

    void Update()
    {
        if (HOOK_STATE == "throwing")
        {
            FishCleaner.CanClean = false;
            transform.Translate(0, -initialSpeed * Time.deltaTime, 0);
            // At 1/60 s a frame, 10 m/s sinks 1/6 m, so the default 30 m takes about 180 frames;
            // MoveTo snaps any overshoot to the exact bottom.
            if (transform.position.y <= surfaceY - length)
            {
                MoveTo(surfaceY - length);
                HOOK_STATE = "caughting";
                FishCleaner.CanClean = true;
            }
        }
        else if (HOOK_STATE == "caughting")
        {
            // At 4 m/s the climb back from 30 m takes about 450 frames.
            transform.Translate(0, pullSpeed * Time.deltaTime, 0);
            if (transform.position.y >= surfaceY)
            {
                // Waits at the surface for the collect, so a tap can't cast again before it.
                MoveTo(surfaceY);
                HOOK_STATE = "collecting";
                collectBar.SetActive(true);
            }
        }
    }

    void MoveTo(float y)
    {
        transform.position = new Vector3(transform.position.x, y, transform.position.z);
    }

    public void updateLength(int newLength)
    {
        length = newLength;
    }

    public void CollectMoney()
    {
        // For example, 100 earned plus a 130 catch saves 230 under Money; the sum comes before
        // SetEarnings so that the label shows it.
        baitScript.earnings = baitScript.earnings + baitScript.totalEarningSingleCatch;
        PlayerPrefs.SetInt("Money", baitScript.earnings);
        PlayerPrefs.Save();

        baitScript.catchCount = 0;
        baitScript.counter = 0;
        baitScript.totalEarningSingleCatch = 0;
        baitScript.Catched.Clear();
        foreach (HingeJoint2D hinge in baitScript.hingeController)
        {
            hinge.connectedBody = null;
        }

        collectBar.SetActive(false);
        ui.SetActive(true);
        buttonScript.SetEarnings();
        buttonScript.SetDepthButton();
        buttonScript.SetStrengthButton();
        buttonScript.SetEarnPerMin();

        // FindObjectsOfType returns zones on active objects only.
        foreach (FishZone zone in FindObjectsOfType<FishZone>())
        {
            zone.ClearFish();
        }
        HOOK_STATE = "idle";
    }
}
