/*
 * Tracks the fish caught on the hook. When a fish collider enters this trigger while the hook is
 * catching and capacity remains, the fish is marked baited and its price is added to the catch
 * total. The fish is then pinned to the next HingeJoint2D in hingeController. Start loads capacity
 * (maxCatch), money and earn rate from PlayerPrefs, and both Start and restartCatch rebuild
 * hingeController from every Bait-tagged joint in the scene. ButtonScript raises capacity through
 * updateMaxCatch, which adds one joint and rebuilds the list. Each catch also spawns a floating
 * price label that fades out and is then destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BaitScript : MonoBehaviour
{
    Rigidbody2D rigidbodyComponent;
    public TextMesh fishPrice;
    public MoveScript moveScp;

    public Text textEarnings;
    public int earnings;

    public int catchCount;
    public int maxCatch = 3;
    public int earnPerMin = 3;

    public Text fishCatchText;

    public List<GameObject> Catched = new List<GameObject>();
    public List<HingeJoint2D> hingeController = new List<HingeJoint2D>();

    [HideInInspector]
    public int totalEarningSingleCatch = 0;

    public int counter = 0;

    public bool ableToVibrate;
    public Image vibImg;
    public Sprite vibON;
    public Sprite vibOFF;
    
    void Start()
    {
        // Without a saved game only maxCatch is reset here, so earnings and earnPerMin keep their
        // inspector values.
        if(PlayerPrefs.GetString("SavedGame") == "yes"){
            maxCatch = PlayerPrefs.GetInt("StrengthValue");
            earnings = PlayerPrefs.GetInt("Money");
            earnPerMin = PlayerPrefs.GetInt("OfflineEarnValue");
            textEarnings.text = "$ " + earnings;
        }else{
            maxCatch = 3;
        }

        counter = 0;

        if(maxCatch >= 3){ //default is 3, add hingedJoints for each value above
            // One joint is added per capacity point above 3, so a saved StrengthValue of 5 adds
            // two joints and a value of 3 adds none.
            int hj = maxCatch - 3;
                
            for(int i = 0; i < hj; i++){
                HingeJoint2D hinge = gameObject.AddComponent<HingeJoint2D>();
                hinge.autoConfigureConnectedAnchor = false;
                hinge.anchor = new Vector2(0.26f, -1.46f);
                hinge.connectedAnchor = new Vector2(0.09f, 0);
                hinge.enableCollision = false;
            }
        }

         // Collects every HingeJoint2D in the scene whose object is tagged Bait, in the order the
         // search returns them; these are the joints that catches get pinned to.
         foreach (HingeJoint2D hingeJoint in GameObject.FindObjectsOfType<HingeJoint2D>()){
            if(hingeJoint.gameObject.tag == "Bait"){
            hingeController.Add(hingeJoint);
            }
        }
    }

    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D otherCollider)
    {
        FishScript fish = otherCollider.gameObject.GetComponent<FishScript>();

        // A fish counts only while MoveScript reports "caughting" and fewer than maxCatch fish are
        // held, so with maxCatch 3 a fourth fish is ignored.
        if (fish != null && moveScp.HOOK_STATE == "caughting"  && catchCount < maxCatch)
        {
            fish.baited = true;

            totalEarningSingleCatch = totalEarningSingleCatch + fish.price;

            catchCount += 1;

            Catched.Add(otherCollider.gameObject);

            // A catch vibrates only while vibration is switched on.
            if(ableToVibrate){
                Handheld.Vibrate();
                StartCoroutine(waiter(0.3f));
            }

            // Joins the counter-th hinge to the counter-th caught body, so hingeController must
            // hold at least maxCatch joints for the index to stay in range.
            hingeController[counter].connectedBody = Catched[counter].GetComponent<Rigidbody2D>();
            counter +=1;

            // The label appears at the bait's position; a fish whose name contains Yellow gets a
            // second line and a yellow colour.
            TextMesh swingingText = Instantiate(fishPrice, transform.position, transform.rotation);
            swingingText.text = "$" + fish.price;

            if(fish.name.Contains("Yellow"))
            {
                swingingText.text = swingingText.text + "\nShiny";
                swingingText.color = Color.yellow;
            }
            StartCoroutine(fadeThenDelete(1.0f, swingingText));
        }

        if (fish != null && moveScp.HOOK_STATE == "caughting" && catchCount >= maxCatch){ //if the pieces of fish catched is >= maxCatch, hook must be going up and the array should restart
            counter = 0;    
        }

    }
    IEnumerator waiter(float t)
    {
        yield return new WaitForSeconds(t);

        ableToVibrate = true;
    }
 //----------------- END OF ONCOLLISION

   public void updateMaxCatch(int newMaxCatch){
        // Adds exactly one joint per call, however far newMaxCatch moves, then rebuilds
        // hingeController so the new joint can be indexed.
        maxCatch = newMaxCatch;
        HingeJoint2D hinge = gameObject.AddComponent<HingeJoint2D>();
        hinge.autoConfigureConnectedAnchor = false;
        hinge.anchor = new Vector2(0.26f, -1.46f);
        hinge.connectedAnchor = new Vector2(0.09f, 0);
        hinge.enableCollision = false;

        restartCatch();

    }

    public void restartCatch(){
        // Cleared first so the scene search does not append joints that are already listed.
        hingeController.Clear();
        //Reset list with the right max number of hingejoints
        foreach (HingeJoint2D hingeJoint in GameObject.FindObjectsOfType<HingeJoint2D>()){
            if(hingeJoint.gameObject.tag == "Bait"){
            hingeController.Add(hingeJoint);
            }
        }

    }

    /// <summary>
    /// Flips the vibration flag and shows the matching sprite on vibImg.
    /// </summary>
    public void ControlVibration(){
        if(ableToVibrate){
            ableToVibrate = false;
            vibImg.sprite = vibOFF;
        }else{
            ableToVibrate = true;
            vibImg.sprite = vibON;
        }

    }

    IEnumerator fadeThenDelete(float t, TextMesh text) // fading earnings text
    {
        text.color = new Color(text.color.r, text.color.g, text.color.b, 1);
        while (text.color.a > 0.0f)
        {
            // Alpha drops by deltaTime/t each frame, so with t = 1 at 60 fps it falls about 0.017
            // per frame and reaches zero after roughly one second.
            text.color = new Color(text.color.r, text.color.g, text.color.b, text.color.a - (Time.deltaTime / t));
            yield return null;
        }
        Destroy (text.gameObject, 2); // wait 2 seconds to delete the object
    }
   

}
