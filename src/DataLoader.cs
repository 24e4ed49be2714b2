/*
 * Sets up the upgrade state held by the ButtonScript on the UI object when the scene starts. If
 * PlayerPrefs marks a saved game, the prices, values and multipliers are read back into that
 * script. Otherwise fixed starting prices and values are assigned and written to PlayerPrefs along
 * with 1.25 multipliers, and the saved-game flag is set so later runs take the loading branch.
 */
using UnityEngine;
using UnityEngine.UI;

public class DataLoader : MonoBehaviour {

	public GameObject UI;
	[HideInInspector]
	public ButtonScript btnScript;

	// Use this for initialization
	void Start () {

		// GetComponent gives null if UI has no ButtonScript, and every assignment below would then
		// throw.
		btnScript = UI.GetComponent<ButtonScript> ();

		// Any value other than "yes", including an absent key, takes the first-run branch.
		if (PlayerPrefs.GetString ("SavedGame") == "yes") 
		{
			btnScript.lengthPrice = PlayerPrefs.GetInt ("LengthPrice");
			btnScript.lengthValue = PlayerPrefs.GetInt ("LengthValue");

			btnScript.strengthPrice = PlayerPrefs.GetInt ("StrengthPrice");
			btnScript.strengthValue = PlayerPrefs.GetInt ("StrengthValue");

			btnScript.offlineEarnPrice = PlayerPrefs.GetInt ("OfflineEarnPrice");
			btnScript.offlineEarnValue = PlayerPrefs.GetInt ("OfflineEarnValue");

			btnScript.lMultiplier = PlayerPrefs.GetFloat ("LengthMultiplier");
			btnScript.sMultiplier = PlayerPrefs.GetFloat ("StrengthMultiplier");
			btnScript.oMultiplier = PlayerPrefs.GetFloat ("OfflineEarnMultiplier");

			Debug.Log (btnScript.lMultiplier);
			Debug.Log (btnScript.sMultiplier);
			Debug.Log (btnScript.oMultiplier);
		}

		else 
		{
			btnScript.lengthPrice = 120;
			btnScript.lengthValue = 30;

			btnScript.strengthPrice = 120;
			btnScript.strengthValue = 3;

			btnScript.offlineEarnPrice = 120;
			btnScript.offlineEarnValue = 3;

			PlayerPrefs.SetInt ("LengthPrice", btnScript.lengthPrice);
			PlayerPrefs.SetInt ("LengthValue", btnScript.lengthValue);

			PlayerPrefs.SetInt ("StrengthPrice", btnScript.strengthPrice);
			PlayerPrefs.SetInt ("StrengthValue", btnScript.strengthValue);

			PlayerPrefs.SetInt ("OfflineEarnPrice", btnScript.offlineEarnPrice);
			PlayerPrefs.SetInt ("OfflineEarnValue", btnScript.offlineEarnValue);

			PlayerPrefs.SetFloat ("LengthMultiplier", 1.25f);
			PlayerPrefs.SetFloat ("StrengthMultiplier", 1.25f);
			PlayerPrefs.SetFloat ("OfflineEarnMultiplier", 1.25f);

			// Setting the flag and then calling Save makes the next Start load these values
			// instead of resetting them.
			PlayerPrefs.SetString ("SavedGame", "yes");
			PlayerPrefs.Save();
		}
	}
}
