/*
 * Drives a digging player character. Update reads a probe at child 0 to find the "Ground" layer
 * underneath, then moves and steers the body, drains energy and drops trail markers. FixedUpdate
 * eases the dig sound, rotates toward the joystick, collects pickups around the body and eases the
 * gold and diamond counters toward their targets. The two loops share state: positionIndex and
 * isActive choose what Move costs, empty energy runs a five-second timer that costs health, and
 * the fourth map starts the win coroutine. Gold, diamonds and map progress are saved to
 * PlayerPrefs as they change and read back in Start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class PlayerController : MonoBehaviour
{
	/// <summary>
	/// Eased toward targetDigVolume each physics step and written to the AudioSource on child 2 of
	/// "S&amp;M".
	/// </summary>
	public float digVolume;
	/// <summary>
	/// Set to 1 while the player moves and 0 with no move input; Update also uses it as the digging
	/// Animator speed.
	/// </summary>
	public float targetDigVolume;
	/// <summary>
	/// Loaded from the saved "MapCount" and shown as "n/4".
	/// </summary>
	public int mapCount;
	public Text mapCountText;
	public CNJoystick movementJoy;
	/// <summary>
	/// Joystick direction in degrees from Atan2, recomputed each physics step.
	/// </summary>
	public float targetAngle;
	/// <summary>
	/// Sampled in FixedUpdate; Update reuses the latest values to decide whether the stick counts
	/// as move input.
	/// </summary>
	private float xAxis;
	private float yAxis;
	public Text playerDiamondText;
	/// <summary>
	/// Shown value that moves toward targetDiamond at 100 per second; targetDiamond is the real
	/// total that gets saved.
	/// </summary>
	public float playerDiamond;
	public float targetDiamond;
	public Text playerGoldText;
	/// <summary>
	/// Shown value that moves toward targetGold at 300 per second.
	/// </summary>
	public float playerGold;
	public float targetGold;

	[Header ("Character")]
	public int weapon;
	public int armor;
	/// <summary>
	/// Derived by Move from positionIndex together with weapon and armor.
	/// </summary>
	private int weaponIndex;
	private int armorIndex;

	public Image energyBar;
	/// <summary>
	/// Kept in 0..100 by the clamp in Update and shown as energyBar fill energyPower / 100.
	/// </summary>
	public float energyPower;
	public float energyIndex;
	public GameObject healthImage;
	/// <summary>
	/// Counted in half points from 0 to 10; each heart icon holds two points.
	/// </summary>
	public int healthValue;
	/// <summary>
	/// Seconds spent at zero energy; every 5 seconds it costs one health point and starts again.
	/// </summary>
	public float healthTimer;
	public Image healthCountDown;
	public float speed;
	public float movementSpeed;
	public float extraSpeed;
	/// <summary>
	/// Highest Ground layer number under the probe; 0 means none, and then Move does nothing.
	/// </summary>
	public int positionIndex;
	public bool isActive;
	/// <summary>
	/// Distance travelled on ground since the last trail marker; a marker drops once it passes
	/// threshHoldMode.
	/// </summary>
	public float threshHoldIndex;
	public float threshHoldMode;
	public Transform marker;
	public Transform arrow;
	public Transform effect;
	public Transform allMarkers;
	public Vector3 lastPos;
	/// <summary>
	/// One-shot modifiers set by Coal, Meteor and Ruby pickups and cleared by the next gold or
	/// diamond they change.
	/// </summary>
	public bool coalMode;
	public Image coalImage;
	public bool meteorMode;
	public Image meteorImage;
	public bool rubyMode;
	public Image rubyImage;

	/// <summary>
	/// Held states from the UI buttons below; Update ORs them with the arrow keys.
	/// </summary>
	public bool digActive;
	public bool turnLeftActive;
	public bool turnRightActive;

	public void LeftButton (bool isActive)
	{
		turnLeftActive = isActive;
	}

	public void RightButton (bool isActive)
	{
		turnRightActive = isActive;
	}
	public void DigButton(bool isActive){
		digActive = isActive;
	}

	/// <summary>
	/// Time.timeScale works as the pause flag: 0 means paused. Child 3 of "S&amp;M" plays the click
	/// sound.
	/// </summary>
	public void PauseResume ()
	{

		if (GameObject.Find ("S&M") != null) {
			GameObject.Find ("S&M").transform.GetChild (3).GetComponent<OtherSounds> ().PlaySound (0);
		}

		if (Time.timeScale == 0) {
			Time.timeScale = 1;
			GameObject.Find ("PausePanel").transform.GetChild (0).gameObject.SetActive (false);
		
			} else {

			// Only pausing mutes the dig source; after resuming, FixedUpdate writes digVolume back
			// to it on its next step.
			if (GameObject.Find ("S&M")) {
				GameObject.Find ("S&M").transform.GetChild (2).GetComponent<AudioSource> ().volume = 0;
			}

			Time.timeScale = 0;
			GameObject.Find ("PausePanel").transform.GetChild (0).gameObject.SetActive (true);
		}

	}

	public void Restart ()
	{

		if (GameObject.Find ("S&M") != null) {
			GameObject.Find ("S&M").transform.GetChild (3).GetComponent<OtherSounds> ().PlaySound (0);
		}

		// timeScale is global and survives a scene load, so it is reset first or a restart from
		// pause would stay frozen.
		Time.timeScale = 1;
		Application.LoadLevel (Application.loadedLevel);
	}

	public void Back ()
	{

		if (GameObject.Find ("S&M") != null) {
			GameObject.Find ("S&M").transform.GetChild (3).GetComponent<OtherSounds> ().PlaySound (0);
		}

		Application.LoadLevel ("Menu");
	}


	public void OpenScene (string sceneName)
	{

		if (GameObject.Find ("S&M") != null) {
			GameObject.Find ("S&M").transform.GetChild (3).GetComponent<OtherSounds> ().PlaySound (0);
		}

		Application.LoadLevel (sceneName);
	}

	/// <summary>
	/// Example: healthValue 5 gives full icons 0 and 1 (child 0), a half icon 2 (child 1, since 5
	/// is odd), and the rest empty.
	/// </summary>
	private void CheckHealth ()
	{
		for (int i=0; i<healthImage.transform.childCount; i++) {
			if (i < healthValue / 2) {
				healthImage.transform.GetChild (i).GetChild (0).gameObject.SetActive (true);
				healthImage.transform.GetChild (i).GetChild (1).gameObject.SetActive (false);
			} else if (i == healthValue / 2 && healthValue % 2 == 1) {
				healthImage.transform.GetChild (i).GetChild (0).gameObject.SetActive (false);
				healthImage.transform.GetChild (i).GetChild (1).gameObject.SetActive (true);
			} else {
				healthImage.transform.GetChild (i).GetChild (0).gameObject.SetActive (false);
				healthImage.transform.GetChild (i).GetChild (1).gameObject.SetActive (false);
			}
		}
	}

	public void ChangeHealth (int value)
	{
		healthValue = healthValue + value; 
		// The clamp keeps damage at 0 from going negative, so every call made while at 0 opens
		// game over again.
		healthValue = Mathf.Clamp (healthValue, 0, 10);
		CheckHealth ();
		if (healthValue <= 0) {
			OpenGameOverScreen ();
		}
	}

	private void CreateTextMessage (Vector3 pos, int value, bool isGold)
	{
		Debug.Log ("text");
		Transform messageText = null;
		if (isGold) {
			messageText = Instantiate (Resources.Load<Transform> ("GoldText"));
		} else {
			messageText = Instantiate (Resources.Load<Transform> ("DiamondText"));
		}
		messageText.SetParent (GameObject.Find ("CanvasWorld").transform);
		messageText.GetComponent<Text> ().text = "+" + value;
		messageText.localScale = Vector3.one;
		// World coordinates are multiplied by 100 to place the text in the canvas's local space.
		messageText.localPosition = new Vector2 (pos.x * 100, pos.y * 100);
		messageText.gameObject.AddComponent<FadeOutDestroy> ().isActive = true;
	}

	void FixedUpdate ()
	{

		// Lerp with a per-step fraction closes part of the gap each step; at a 0.02 s step that is
		// 3 percent, so the sound fades rather than cuts.
		digVolume = Mathf.Lerp (digVolume, targetDigVolume, Time.deltaTime*1.5f);

		if (GameObject.Find ("S&M")) {
			GameObject.Find ("S&M").transform.GetChild (2).GetComponent<AudioSource> ().volume = digVolume;
		}

		mapCountText.text = mapCount + "/4";
		// The height is capped at 3.4, just above Update's surface threshold of 3.25.
		transform.position = new Vector3 (transform.position.x, Mathf.Clamp (transform.position.y, -500, 3.4f),
			transform.position.z);
		xAxis = movementJoy.GetAxis ("Horizontal");
		yAxis = movementJoy.GetAxis ("Vertical");
		// Example: stick straight up gives 90 degrees, and minus 90 gives rotation 0, so local up
		// follows the stick.
		float angle = Mathf.Atan2 (yAxis, xAxis) * Mathf.Rad2Deg;
		targetAngle = angle;

		// Both axes must be non-zero, so a purely horizontal or vertical stick does not turn the
		// body here.
		if (xAxis != 0 && yAxis != 0) {
			transform.rotation = Quaternion.RotateTowards (transform.rotation, Quaternion.Euler (0, 0, angle - 90),
				Time.deltaTime * 500.0f);
		}

		if (coalMode) {
			coalImage.gameObject.SetActive (true);
		} else {
			coalImage.gameObject.SetActive (false);
		}
		if (meteorMode) {
			meteorImage.gameObject.SetActive (true);
		} else {
			meteorImage.gameObject.SetActive (false);
		}
		if (rubyMode) {
			rubyImage.gameObject.SetActive (true);
		} else {
			rubyImage.gameObject.SetActive (false);
		}
		// The energy and health penalty is skipped while a "StoreCanvas" object exists.
		if (GameObject.Find ("StoreCanvas") == null) {
			if (energyPower <= 0) {
				GameObject.Find ("TutorialCanvas").GetComponent<TutorialManagerHealth> ().ShowHealthTutorial ();
				healthTimer = healthTimer + Time.deltaTime;
				// Example: after 2 seconds at zero energy the fill is (5 - 2) / 5 = 0.6.
				healthCountDown.fillAmount = (5 - healthTimer) / 5;
				if (healthTimer >= 5) {
					healthTimer = 0;
					ChangeHealth (-1);
				}
				GameObject.Find ("EnergyBg").GetComponent<Animator> ().SetBool ("Anim", true);
			} else {
				GameObject.Find ("EnergyBg").GetComponent<Animator> ().SetBool ("Anim", false);
				healthCountDown.fillAmount = 1;
				healthTimer = 0;
			}
		}
		// Pickups are found by overlapping the player position each physics step. Diamonds and
		// gold have their collider turned off as they are taken, since Destroy waits for the end
		// of the frame, so they are counted only one time.
		Collider2D[] hitCols = Physics2D.OverlapCircleAll (transform.position, 0.2f);
		for (int i=0; i<hitCols.Length; i++) {
			// Home is checked outside the else-if chain and refills 20 energy per second while
			// overlapped; Update clamps the total to 100.
			if (hitCols [i].gameObject.tag == "Home") {
				energyPower = energyPower + Time.deltaTime * 20;
			}
			if (hitCols [i].gameObject.tag == "Diamond") {

				if (GameObject.Find ("S&M")) {
					GameObject.Find ("S&M").transform.GetChild (1).GetComponent<SoundManager> ().PlaySound (1);
				}

				// A pending meteor raises one diamond from 10 to 15 and is used up.
				if (meteorMode) {
					meteorMode = false;
					EarnDiamond (15);
					CreateTextMessage (hitCols [i].gameObject.transform.position, 15, false);
				} else {
					EarnDiamond (10);
					CreateTextMessage (hitCols [i].gameObject.transform.position, 10, false);
				}
				hitCols [i].enabled = false;
				Destroy (hitCols [i].gameObject);
			} else if (hitCols [i].gameObject.tag == "Gold") {
				if (GameObject.Find ("S&M")) {
					GameObject.Find ("S&M").transform.GetChild (1).GetComponent<SoundManager> ().PlaySound (2);
				}

				// Ruby doubles and coal lowers the base gold from 25 to 20. Examples: both give
				// 40, ruby alone 50, coal alone 20.
				int mult = 1;
				if (rubyMode) {
					rubyMode = false;
					mult = 2;
				}
				if (coalMode) {
					coalMode = false;
					EarnGold (20 * mult);
					CreateTextMessage (hitCols [i].gameObject.transform.position, 20 * mult, true);
				} else {
					EarnGold (25 * mult);
					CreateTextMessage (hitCols [i].gameObject.transform.position, 25 * mult, true);
				}
				hitCols [i].enabled = false;
				Destroy (hitCols [i].gameObject);
			} else if (hitCols [i].gameObject.tag == "Root") {
				// Hazards and modifiers disable their CircleCollider2D so they trigger only once,
				// and get a FindObject added instead of being destroyed.
				hitCols [i].gameObject.GetComponent<CircleCollider2D> ().enabled = false;
				hitCols [i].gameObject.AddComponent<FindObject> ();
				ChangeHealth (-1);
			} else if (hitCols [i].gameObject.tag == "Coal") {
				coalMode = true;
				hitCols [i].gameObject.GetComponent<CircleCollider2D> ().enabled = false;
				hitCols [i].gameObject.AddComponent<FindObject> ();
			} else if (hitCols [i].gameObject.tag == "Meteor") {
				meteorMode = true;
				hitCols [i].gameObject.GetComponent<CircleCollider2D> ().enabled = false;
				hitCols [i].gameObject.AddComponent<FindObject> ();
			} else if (hitCols [i].gameObject.tag == "Ruby") {
				rubyMode = true;
				hitCols [i].gameObject.GetComponent<CircleCollider2D> ().enabled = false;
				hitCols [i].gameObject.AddComponent<FindObject> ();
			} else if (hitCols [i].gameObject.tag == "Snake") {
				if (GameObject.Find ("S&M")) {
					GameObject.Find ("S&M").transform.GetChild (1).GetComponent<SoundManager> ().PlaySound (0);
				}

				// Energy can go below zero here until Update clamps it.
				energyPower = energyPower - 10;
				hitCols [i].gameObject.GetComponent<CircleCollider2D> ().enabled = false;
				hitCols [i].gameObject.AddComponent<FindObject> ();
			} else if (hitCols [i].gameObject.tag == "Heart") {
				hitCols [i].gameObject.GetComponent<CircleCollider2D> ().enabled = false;
				hitCols [i].gameObject.AddComponent<FindObject> ();
				ChangeHealth (1);
			} else if (hitCols [i].gameObject.tag == "Map") {
				if (GameObject.Find ("S&M")) {
					GameObject.Find ("S&M").transform.GetChild (1).GetComponent<SoundManager> ().PlaySound (4);
				}
				// The first three maps raise both the field and the saved count. The next one sets
				// mapCount to 4, resets the saved count to 0 and starts WinEvents. A saved 3 from
				// an earlier run means the next map wins.
				if (mapCount < 3) {
					mapCount++;
					PlayerPrefs.SetInt ("MapCount", PlayerPrefs.GetInt ("MapCount") + 1);
				} else {
					PlayerPrefs.SetInt ("MapCount", 0);
					mapCount = 4;
					StartCoroutine (WinEvents ());
				}
				hitCols [i].gameObject.GetComponent<CircleCollider2D> ().enabled = false;
				hitCols [i].gameObject.AddComponent<FindObject> ();
			}
		}
		// The shown totals climb at a fixed rate, so a +25 gold takes about 0.08 s to appear.
		playerDiamond = Mathf.MoveTowards (playerDiamond, targetDiamond, Time.deltaTime * 100);
		playerDiamondText.text = ((int)playerDiamond).ToString ();
		playerGold = Mathf.MoveTowards (playerGold, targetGold, Time.deltaTime * 300);
		playerGoldText.text = ((int)playerGold).ToString ();
	}

	public void EarnGold (int value)
	{
		// Each gain is saved right away as an int.
		targetGold = targetGold + value;
		PlayerPrefs.SetInt ("Gold", (int)targetGold);
	}

	public void EarnDiamond (int value)
	{
		targetDiamond = targetDiamond + value;
		PlayerPrefs.SetInt ("Diamond", (int)targetDiamond);
	}

	IEnumerator WinEvents ()
	{
		// WaitForSeconds uses scaled time, so a pause during these 2 seconds delays the win
		// screen.
		yield return new WaitForSeconds (2f);
		OpenWinScreen ();
	}

	public void OpenWinScreen ()
	{
		if (GameObject.Find ("S&M")) {
			GameObject.Find ("S&M").transform.GetChild (2).GetComponent<AudioSource> ().volume = 0;
		}

		// Stopping time halts both update loops, and the panel stays up until a scene is loaded.
		Time.timeScale = 0;
		GameObject.Find ("WinPanel").transform.GetChild (0).gameObject.SetActive (true);
	}

	public void OpenGameOverScreen ()
	{
		if(GameObject.Find("S&M")){
			GameObject.Find ("S&M").transform.GetChild (2).GetComponent<AudioSource> ().volume = 0;
		}

		Time.timeScale = 0;
		GameObject.Find ("GameOverPanel").transform.GetChild (0).gameObject.SetActive (true);
	}

	// Use this for initialization
	public void Start ()
	{

		// Missing PlayerPrefs keys read as 0. Shown values start equal to their targets, so the
		// counters don't count up from 0.
		weapon = PlayerPrefs.GetInt ("Weapon"); 
		armor = PlayerPrefs.GetInt ("Armor");
		digVolume = targetDigVolume;
		mapCount = PlayerPrefs.GetInt ("MapCount");
		playerGold = PlayerPrefs.GetInt ("Gold");
		targetGold = playerGold;
		playerDiamond = PlayerPrefs.GetInt ("Diamond");
		targetDiamond = playerDiamond;
		// Draws the hearts from the healthValue set in the inspector; nothing here resets it.
		CheckHealth ();
		positionIndex = 0;
		energyIndex = 1;
		energyPower = 100;

	}

	private void CheckState ()
	{
		if (isActive) {
			// Tints the sprite on child 1 red while the probe is on Ground and white otherwise.
			transform.GetChild (1).gameObject.GetComponent<SpriteRenderer> ().color = new Color (0.9f, 0f, 0f, 255 / 255f);
		} else {
			transform.GetChild (1).gameObject.GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, 255 / 255f);
		}
		Debug.Log (isActive);
	}

	/// <summary>
	/// The tables give armorIndex = max(positionIndex - armor, 0), so armor at or above the layer
	/// removes the drain. Example: layer 3, weapon 2, armor 0 gives weaponIndex 1 and armorIndex 3,
	/// a drain of 4 * 1 * 3 = 12 energy per second and a speed of movementSpeed * (1 + extraSpeed)
	/// * 1.2. With weaponIndex 0 there is no drain, but extraSpeed alone can still move the body. A
	/// positionIndex outside 1..4 matches no case and does not move it.
	/// </summary>
	private void Move ()
	{

		switch (positionIndex) {
		case 1:
			switch (armor) {
			case 0:
				armorIndex = 1;
				break;
			case 1:
				armorIndex = 0;
				break;
			case 2:
				armorIndex = 0;
				break;
			case 3:
				armorIndex = 0;
				break;
			case 4:
				armorIndex = 0;
				break;
			}

			switch (weapon) {
			case 0:
				weaponIndex = 1;
				break;
			case 1:
				weaponIndex = 2;
				break;
			case 2:
				weaponIndex = 3;
				break;
			case 3:
				weaponIndex = 4;
				break;
			case 4:
				weaponIndex = 4;
				break;
			}


			if (weaponIndex != 0) {
				energyPower = energyPower - Time.deltaTime * 4 * energyIndex * armorIndex;
				targetDigVolume = 1;
			}
			transform.Translate (Vector3.up * Time.deltaTime * movementSpeed * (weaponIndex + extraSpeed) * 1.2f,Space.Self);
			break;
		case 2:
			switch (armor) {
			case 0:
				armorIndex = 2;
				break;
			case 1:
				armorIndex = 1;
				break;
			case 2:
				armorIndex = 0;
				break;
			case 3:
				armorIndex = 0;
				break;
			case 4:
				armorIndex = 0;
				break;
			}

			switch (weapon) {
			case 0:
				weaponIndex = 0;
				break;
			case 1:
				weaponIndex = 1;
				break;
			case 2:
				weaponIndex = 2;
				break;
			case 3:
				weaponIndex = 3;
				break;
			case 4:
				weaponIndex = 4;
				break;
			}
			if (weaponIndex != 0) {
				energyPower = energyPower - Time.deltaTime * 4 * energyIndex * armorIndex;
				targetDigVolume = 1;
			}
			transform.Translate (Vector3.up * Time.deltaTime * movementSpeed * (weaponIndex + extraSpeed)*1.2f,Space.Self);
			break;
		case 3:
			switch (armor) {
			case 0:
				armorIndex = 3;
				break;
			case 1:
				armorIndex = 2;
				break;
			case 2:
				armorIndex = 1;
				break;
			case 3:
				armorIndex = 0;
				break;
			case 4:
				armorIndex = 0;
				break;
			}
			switch (weapon) {
			case 0:
				weaponIndex = 0;
				break;
			case 1:
				weaponIndex = 0;
				break;
			case 2:
				weaponIndex = 1;
				break;
			case 3:
				weaponIndex = 2;
				break;
			case 4:
				weaponIndex = 3;
				break;
			}
			if (weaponIndex != 0) {
				energyPower = energyPower - Time.deltaTime * 4 * energyIndex * armorIndex;
				targetDigVolume = 1;
			}
			transform.Translate (Vector3.up * Time.deltaTime * movementSpeed * (weaponIndex + extraSpeed)*1.2f,Space.Self);
			break;
		case 4:
			switch (armor) {
			case 0:
				armorIndex = 4;
				break;
			case 1:
				armorIndex = 3;
				break;
			case 2:
				armorIndex = 2;
				break;
			case 3:
				armorIndex = 1;
				break;
			case 4:
				armorIndex = 0;
				break;
			}
			switch (weapon) {
			case 0:
				weaponIndex = 0;
				break;
			case 1:
				weaponIndex = 0;
				break;
			case 2:
				weaponIndex = 0;
				break;
			case 3:
				weaponIndex = 1;
				break;
			case 4:
				weaponIndex = 2;
				break;
			}
			if (weaponIndex != 0) {
				energyPower = energyPower - Time.deltaTime * 4 * energyIndex * armorIndex;
				targetDigVolume = 1;
			}
			transform.Translate (Vector3.up * Time.deltaTime * movementSpeed * (weaponIndex + extraSpeed) * 1.2f, Space.Self);
			break;
		}

	}

	void OnDrawGizmos ()
	{
		Gizmos.color = Color.yellow;
		// Shows the probe with the same 0.05 radius that Update's overlap test uses.
		Gizmos.DrawWireSphere (transform.GetChild (0).transform.position, 0.05f);
	}


	void Update ()
	{
		// S and W call init and exit on the parentConfirmation under "ParentConf".
		if (Input.GetKeyDown (KeyCode.S)) {
			GameObject.Find ("ParentConf").transform.GetChild (0).GetComponent<parentConfirmation> ().init ();
		} else if (Input.GetKeyDown (KeyCode.W)) {
			GameObject.Find ("ParentConf").transform.GetChild (0).GetComponent<parentConfirmation> ().exit ();
		}
		// The digging animation runs only while targetDigVolume is non-zero.
		GameObject.Find ("Char").transform.GetChild (1).GetComponent<Animator> ().speed = targetDigVolume;

		// Above 3.25 the player walks on the surface: the walking sprite on child 0 replaces the
		// digger on child 1, and the rotation snaps to 270 when facing right or 90 when facing
		// left.
		if (transform.position.y > 3.25f) {
			GameObject.Find ("Char").transform.GetChild (1).gameObject.SetActive (false);
			GameObject.Find ("Char").transform.GetChild (0).gameObject.SetActive (true);
			if (Mathf.Abs (movementJoy.GetAxis ("Horizontal")) > 0) {
				GameObject.Find ("Char").transform.GetChild (0).GetComponent<Animator> ().speed = 1;
			} else {
				GameObject.Find ("Char").transform.GetChild (0).GetComponent<Animator> ().speed = 0;

			}
			float scale = 1.337168f;
			if (movementJoy.GetAxis ("Horizontal") > 0) {
				GameObject.Find ("Char").transform.GetChild (0).localScale = new Vector3 (scale, scale, scale);
				transform.eulerAngles = new Vector3 (0, 0, 270);
			} else if (movementJoy.GetAxis ("Horizontal") < 0) {
				// The body is turned 90 degrees here, so flipping local y mirrors the sprite
				// horizontally.
				GameObject.Find ("Char").transform.GetChild (0).localScale = new Vector3 (scale, -scale, scale);
				transform.eulerAngles = new Vector3 (0, 0, 90);
			} else if (transform.eulerAngles.z > 200) {
				transform.eulerAngles = new Vector3 (0, 0, 270);
			} else if (transform.eulerAngles.z < 90) {
				transform.eulerAngles = new Vector3 (0, 0, 90);
			}
			if (movementJoy.GetAxis ("Vertical") < 0) {
				// Holding down moves the body one unit per second in world space to dig back in.
				transform.Translate (Vector3.down * Time.deltaTime, Space.World);
			}
		} else {
			GameObject.Find ("Char").transform.GetChild (1).gameObject.SetActive (true);
			GameObject.Find ("Char").transform.GetChild (0).gameObject.SetActive (false);
		}
		energyBar.fillAmount = (energyPower / 100);

		Collider2D[] hitCols = Physics2D.OverlapCircleAll (transform.GetChild(0).transform.position, 0.05f);
		if (hitCols.Length > 0) {
			// Ground object names must parse as integers, or Int32.Parse throws. Example: touching
			// "2" and "3" gives positionIndex 3. Marker or Home ends the scan and zeroes the
			// state.
			positionIndex = 0;
			for (int i=0; i<hitCols.Length; i++) {
				if (hitCols [i].gameObject.tag == "Ground") {
					int index = Int32.Parse (hitCols [i].gameObject.name);
					if (index > positionIndex) {
						positionIndex = index; 
					}
					isActive = true;
				}
				if (hitCols [i].gameObject.tag == "Marker" || hitCols [i].gameObject.tag == "Home") {
					isActive = false;
					positionIndex = 0;
					threshHoldIndex = 0;
					break;
				}
				Debug.Log (hitCols [i].gameObject.name);
			}

		} else if (hitCols.Length == 0) {
			isActive = false;
		}
		if (isActive) {
			// Adds the distance moved since the previous frame. Example: threshHoldMode 0.5 and
			// 0.1 per frame drop a marker about every sixth frame.
			threshHoldIndex = threshHoldIndex + Vector3.Distance (lastPos, transform.position);
		} else {
			threshHoldIndex = 0;
			positionIndex = 0;
		}
		if (threshHoldIndex > threshHoldMode) {
			threshHoldIndex = 0;
			// The marker goes at the arrow's position under allMarkers, and the effect at child 2.
			Transform track=Instantiate (marker, arrow.transform.position, Quaternion.identity);
			track.transform.SetParent (allMarkers);
			Instantiate (effect, transform.GetChild (2).position, Quaternion.identity);
		}
		// lastPos is updated only after the distance is added, so the next frame measures from
		// here.
		lastPos = transform.position;
		CheckState ();
		// The stick counts when the sum of its absolute axes is above 1. Example: (0.6, 0.6) gives
		// 1.2 and moves; (0.7, 0) does not.
		if (Input.GetKey (KeyCode.UpArrow) || (digActive || Math.Abs (xAxis) + Math.Abs (yAxis) > 1.0F)) {
			if (isActive) {
				if (energyPower > 0) {
					Move ();
				} else {

				}
			} else {
				// Off the ground the body moves at 2.4 times movementSpeed with no energy cost.
				targetDigVolume = 1;
				transform.Translate (Vector3.up * Time.deltaTime * movementSpeed * 2.4f,Space.Self);
			}
		} else {
			targetDigVolume = 0;
		}
		// Clamped after all of this frame's drains, so snake hits or digging never leave energy
		// outside 0..100.
		energyPower = Mathf.Clamp (energyPower, 0, 100);
		if (Input.GetKey (KeyCode.LeftArrow) || turnLeftActive) {
			// speed is in degrees per second; positive z turns left.
			transform.Rotate (0, 0, Time.deltaTime * speed);
		}

		if (Input.GetKey (KeyCode.RightArrow) || turnRightActive) {
			transform.Rotate (0, 0, Time.deltaTime * -speed);
		}
	}
}
