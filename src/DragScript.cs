using UnityEngine;
using UnityEngine.EventSystems;
public class DragScript : MonoBehaviour {
	public GameObject line;
	LineRenderer linerend;
	public GameObject bait;
	public MoveScript moveScp;
	//Hook speed for pulling;
	public float speed = 10f;
	bool dragging;
	Vector3 mouseStartPos;
	Vector3 baitStartPos;
	Vector3 move;
	Vector3 mousePos;
	Vector3 lastmove;
	public BaitScript baitScript;
	public static bool isDragging;
	float touchX, touchY;
	Vector3 touchScreen;
	bool moveHook;
	// Use this for initialization
	void Start()
	{
		moveHook = true;
		baitScript = bait.gameObject.GetComponent<BaitScript>();
		linerend = line.gameObject.GetComponent<LineRenderer>();
		moveScp = gameObject.GetComponent<MoveScript>();
	}
	/// <summary>
	/// If player is playing, and hook is present (caughting) and touchCount > 0 then it will be able to move around the map
	/// </summary>
	void dragHook()
	{

		touchX = Input.GetAxis("Mouse X");
		// Only the first touch steers, and only while it moves. Steering stops once catchCount
		// reaches maxCatch.
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved && baitScript.catchCount < baitScript.maxCatch)
		{

					if ((bait.transform.position.x < 1f) || (bait.transform.position.x > -1f))
					{
						Vector2 move = Input.GetTouch(0).deltaPosition;
						// deltaPosition is in pixels, so a 20 px swipe at 60 fps with speed 10
						// moves the bait about 3.3 units.
						bait.transform.Translate(move.x * (Time.deltaTime * speed), 0, 0);


					}
		}
		else
		{
			isDragging = false;
		}
		/// <summary>
		/// If there are too many fishes on a hook (cantoCount = maxCatch then it wont be to use the hook and move it)
		/// </summary>
		if (baitScript.catchCount == baitScript.maxCatch)
		{
			// Translate is relative, so this shifts the bait again every frame while the hook is
			// full. clampHook keeps it on screen.
			bait.transform.Translate(linerend.GetPosition(0).x + 0.08f, 0, 0);
		}

		/// <summary>
		/// Line renderer transform and position of a hook. 
		/// </summary>
		linerend.SetPosition(1, new Vector3(bait.transform.position.x - 0.08f, bait.transform.position.y + 0.1f, 1f));
	}

	//Clamp the movement of a hook to width of a screen
	void clampHook()
	{
		touchScreen = Camera.main.WorldToViewportPoint(bait.transform.position);
		touchScreen.x = Mathf.Clamp01(touchScreen.x);
		bait.transform.position = Camera.main.ViewportToWorldPoint(touchScreen);
	}
	// Update is called once per frame
	void LateUpdate()
	{
		// Clamping runs after every Update move, so the bait's viewport x stays within 0 to 1
		// while y and z are unchanged.
		clampHook();
	}
	void Update()
	{
		//If hook is successfuly flying somewhere then drag the hook
		if (moveScp.HOOK_STATE == "caughting")
		{
			dragHook();
		}
	}
}
