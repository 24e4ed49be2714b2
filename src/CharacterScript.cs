using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Starts a cast on tap or click when the hook is idle and the press is not over a UI element.
/// </summary>
public class CharacterScript : MonoBehaviour {

    GameObject hook;
    MoveScript moveScript;
    public GameObject ui;

    public RotatingBar rotatingBar;

    void Start()
    {
        hook = GameObject.FindWithTag("Hook");
        moveScript = hook.gameObject.GetComponent<MoveScript>();
    }

    void Update()
    {                           
        //----------- if clicked on mobile or computer, don't click over button
        // A touch also presses the simulated mouse button, so only the touch branch, which asks
        // about the touch's own pointer, handles it.
        if (Input.GetMouseButtonDown(0) && Input.touchCount == 0 && moveScript.HOOK_STATE == "idle" && EventSystem.current != null && !EventSystem.current.IsPointerOverGameObject())
        {
            // Hiding the shop UI keeps its buttons from being pressed mid-cast.
            moveScript.HOOK_STATE = "throwing";
            ui.SetActive(false);
        }else if(Input.touchCount > 0){
            if (Input.GetTouch(0).phase == TouchPhase.Began && moveScript.HOOK_STATE == "idle")
            {
                if (EventSystem.current != null && !EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                {
                    moveScript.HOOK_STATE = "throwing";
                    ui.SetActive(false);
                }
            }
        }

    }

    public void OnThrowing()
    {


    }
   
}
