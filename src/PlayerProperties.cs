/*
 * Sets PlayerController's weapon and armor on Awake, from PlayerPrefs unless setPowers keeps the
 * inspector values, then re-enables the controller.
 */
using UnityEngine;

public class PlayerProperties : MonoBehaviour {

	public bool setPowers;
	public int weaponType;
	public int armorType;
	public int characterType;

	public void Awake(){
		// The controller stays disabled until SetProperties has written weapon and armor.
		GetComponent<PlayerController> ().enabled = false;
		if (setPowers == false) {
			weaponType = PlayerPrefs.GetInt ("Weapon");
			armorType = PlayerPrefs.GetInt ("Armor");
		}
		characterType = PlayerPrefs.GetInt ("Char");
		SetProperties();
	}

	void SetProperties(){
		GetComponent<PlayerController> ().weapon = weaponType;
		GetComponent<PlayerController> ().armor = armorType;
		GetComponent<PlayerController> ().enabled = true;
	}

	void Update () {
	
	}
	
}
