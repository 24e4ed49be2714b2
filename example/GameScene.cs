/*
 * Builds the fishing scene and drives it from text commands. The constructor resets the player
 * loop, creates the objects and components in the order their scripts must wake, sets their
 * inspector fields by hand, and registers each button under its command word. It then runs one
 * frame, so Awake and Start have run before the first command. Run turns a command into input or a
 * button click and advances frames; Input is cleared after every frame, so a tap lasts one frame.
 * Status reads the scripts' fields and the shop's labels back into one line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: builds the scene's objects, fills their inspector fields, and runs the
/// player's commands as input followed by the frames they take.
/// </summary>
public class GameScene
{
	public GameObject ui, hook, bait, collectBar;
	public ButtonScript shop;
	public BaitScript baitScript;
	public MoveScript move;
	public AdsController ads;
	public FishZone[] zones;
	public Camera camera;
	readonly Dictionary<string, (Button button, Action click)> buttons = new Dictionary<string, (Button, Action)>();

	public GameScene()
	{
		// Must come first: each new GameObject joins the player loop's object list, so a reset
		// afterwards would drop the scene just built.
		PlayerLoop.Reset();
		GameObject cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
		cameraObject.transform.position = new Vector3(0, 0, -10);
		ui = new GameObject("UI");
		hook = new GameObject("Hook") { tag = "Hook" };
		// The bait is the hook's child, so moving the hook moves the bait with it; both start at
		// the origin.
		bait = Child("Bait", hook);
		bait.tag = "Bait";
		collectBar = new GameObject("CollectBar");
		// While the bar is hidden its collect and x2 buttons are not active in the hierarchy, so
		// Run refuses them.
		collectBar.SetActive(false);

		// Script execution order: DataLoader, then BaitScript, then ButtonScript.
		ui.AddComponent<DataLoader>().UI = ui;
		baitScript = bait.AddComponent<BaitScript>();
		shop = ui.AddComponent<ButtonScript>();

		camera = cameraObject.AddComponent<Camera>();
		cameraObject.AddComponent<ResizeCamera>();
		new GameObject("EventSystem").AddComponent<EventSystem>();

		shop.textEarnings = baitScript.textEarnings = Text("Money", "$ 0");
		shop.DepthValue = Text("DepthValue", "");
		shop.DepthPrice = Text("DepthPrice", "");
		shop.StrengthValue = Text("StrengthValue", "");
		shop.MaxCatchPrice = Text("MaxCatchPrice", "");
		shop.offlineEarnValueText = Text("EarnValue", "");
		shop.offlineEarnPriceText = Text("EarnPrice", "");
		shop.hook = hook;
		shop.lengthButton = AddButton("depth", ui, shop.onClickDepth);
		shop.strengthButton = AddButton("capacity", ui, shop.onClickStrength);
		shop.offlineEarnButton = AddButton("earn", ui, shop.onClickOfflineEarn);
		baitScript.vibImg = AddButton("vibration", ui, baitScript.ControlVibration).gameObject.AddComponent<Image>();

		new GameObject("Character").AddComponent<CharacterScript>().ui = ui;

		move = hook.AddComponent<MoveScript>();
		move.ui = ui;
		move.collectBar = collectBar;
		GameObject line = new GameObject("Line");
		LineRenderer lineRenderer = line.AddComponent<LineRenderer>();
		lineRenderer.SetPosition(0, new Vector3(-1.2f, 1.5f, 1));
		lineRenderer.SetPosition(1, bait.transform.position);
		DragScript drag = hook.AddComponent<DragScript>();
		drag.line = line;
		drag.bait = bait;

		GameObject priceText = new GameObject("FishPrice");
		baitScript.fishPrice = priceText.AddComponent<TextMesh>();
		priceText.SetActive(false);
		baitScript.moveScp = move;
		baitScript.vibON = new Sprite { name = "vibON" };
		baitScript.vibOFF = new Sprite { name = "vibOFF" };
		baitScript.vibImg.sprite = baitScript.vibON;
		baitScript.ableToVibrate = true;
		bait.AddComponent<Rigidbody2D>();
		bait.AddComponent<Collider2D>();
		for (int i = 0; i < 3; i++)
		{
			// In the engine's physics each of these three joints holds its connected body at the
			// bait's position.
			bait.AddComponent<HingeJoint2D>();
		}

		// Shallows spans 2 to 28 m and Deep 32 to 58 m; sardine, tuna and yellow tang cost 1, 3
		// and 10 times the zone price, so 10/30/100 and 20/60/200.
		zones = new[] { Zone("Shallows", 2, 28, 10), Zone("Deep", 32, 58, 20) };
		// Above the water, reaching just below the surface, where hooked fish come up.
		GameObject cleaner = new GameObject("FishCleaner");
		cleaner.transform.position = new Vector3(0, 20, 0);
		cleaner.AddComponent<FishCleaner>();
		// The circle reaches from y = 20 − 20.5 = −0.5 up to 40.5, half a metre below the hook's
		// starting height of 0.
		cleaner.AddComponent<Collider2D>().radius = 20.5f;

		ads = new GameObject("AdsController").AddComponent<AdsController>();
		ads.VideoID = "ca-app-pub-3940256099942544/5224354917";
		ads.CollectMoneyBar = collectBar;
		AddButton("collect", collectBar, ads.CollectButtonClicked);
		AddButton("x2", collectBar, ads.CollectX2ButtonClicked);
		AddButton("banner show", ui, ads.ShowBanner);
		AddButton("banner hide", ui, ads.HideBanner);

		FacebookController facebook = new GameObject("FacebookController").AddComponent<FacebookController>();
		facebook.gameLink = "https://example.com/fishing-game";
		facebook.featureImageLink = "https://example.com/fishing-game.png";
		AddButton("share", ui, facebook.OnFbShareBtnClick);

		// This frame runs Awake, Start and one Update on every behaviour of an active object, so
		// MoveScript has read its saved length before the first command.
		PlayerLoop.Frame();
	}

	static GameObject Child(string name, GameObject parent)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	Text Text(string name, string text)
	{
		Text label = Child(name, ui).AddComponent<Text>();
		label.text = text;
		return label;
	}

	Button AddButton(string command, GameObject parent, Action click)
	{
		Button button = Child(command, parent).AddComponent<Button>();
		buttons[command] = (button, click);
		return button;
	}

	static GameObject Fish(string name, int price)
	{
		GameObject fish = new GameObject(name) { tag = "Fish" };
		fish.AddComponent<FishScript>().price = price;
		fish.AddComponent<Rigidbody2D>();
		fish.AddComponent<Collider2D>().radius = 0.3f;
		// A prefab: kept inactive, only its copies play.
		fish.SetActive(false);
		return fish;
	}

	static FishZone Zone(string name, int minDepth, int maxDepth, int price)
	{
		FishZone zone = new GameObject(name).AddComponent<FishZone>();
		zone.minDepth = minDepth;
		zone.maxDepth = maxDepth;
		zone.fishList.Add(Fish("Sardine", price));
		zone.fishListRare.Add(Fish("Tuna", price * 3));
		zone.fishListShiny.Add(Fish("YellowTang", price * 10));
		return zone;
	}

	/// <summary>
	/// tap, tapui, touch, touchui, drag DX, wait SECONDS, or a button: collect, x2, depth, capacity,
	/// earn, vibration, share, banner show, banner hide.
	/// </summary>
	public void Run(string command)
	{
		// Only drag and wait are split; every other command must match the whole string, so "tap
		// now" is unknown.
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		int frames = 1;
		if (command == "tap" || command == "tapui")
		{
			Input.mouseButtonDown = true;
			// -1 is the mouse's pointer id, which IsPointerOverGameObject checks by default, so
			// tapui makes the tap land on the UI.
			EventSystem.pointerOverUI = command == "tapui" ? -1 : null;
		}
		else if (command == "touch" || command == "touchui")
		{
			Input.touches = new[] { new Touch { phase = TouchPhase.Began } };
			// 0 matches the fingerId of the default Touch made above.
			EventSystem.pointerOverUI = command == "touchui" ? 0 : null;
		}
		else if (words.Length == 2 && words[0] == "drag")
		{
			// Only a horizontal delta: "drag -2.5" gives (−2.5, 0). A number that float.Parse
			// can't read throws out of Run.
			Input.touches = new[] { new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), 0) } };
		}
		else if (words.Length == 2 && words[0] == "wait")
		{
			// Seconds become frames at 60 a second: "wait 1.5" gives 90, and "wait 0.01" rounds
			// 0.6 up to 1. "wait 0" or a negative time runs no frame.
			frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 60);
		}
		else if (!buttons.TryGetValue(command, out var pressed))
		{
			Console.WriteLine("host: unknown command '" + command + "'");
			return;
		}
		else if (!pressed.button.gameObject.activeInHierarchy || !pressed.button.interactable)
		{
			// The event system presses only an active, interactable button.
			Console.WriteLine("host: the " + command + " button is " + (pressed.button.interactable ? "not shown" : "disabled"));
			return;
		}
		else
		{
			pressed.click();
		}
		for (int i = 0; i < frames; i++)
		{
			PlayerLoop.Frame();
		}
	}

	public string Status()
	{
		// Depth is the hook's distance below y = 0, so y = −12.34 prints 12.3m. The last field
		// lists whichever of depth, capacity and earn have interactable buttons.
		return string.Format(CultureInfo.InvariantCulture, "hook {0} {1:0.0}m | bait x {2:0.00} | fish {3} ${4} | money {5} | depth {6} {7} | capacity {8} {9} | per min {10} {11} | enabled: {12}",
			move.HOOK_STATE, 0f - hook.transform.position.y, bait.transform.position.x, baitScript.catchCount, baitScript.totalEarningSingleCatch,
			shop.textEarnings.text, shop.DepthValue.text, shop.DepthPrice.text, shop.StrengthValue.text, shop.MaxCatchPrice.text,
			shop.offlineEarnValueText.text, shop.offlineEarnPriceText.text,
			string.Join(" ", new[] { "depth", "capacity", "earn" }.Where(b => buttons[b].button.interactable)));
	}
}
