/*
 * Swipe challenge gate: init picks a random direction and two or three fingers, shows Turkish
 * instructions and fades the panel in. Update tracks touches while exactly that many fingers are
 * down, and Swipe marks each finger whose direction matches. Once every finger is marked, the
 * panel stops catching input, fades out and Successful runs. The exit button and an idle timeout
 * fade it out without success. Nothing happens until init runs, since runApp starts false.
 */
using UnityEngine;
using UnityEngine.UI;

public class parentConfirmation : MonoBehaviour {

	/// <summary>
	/// Minimum pixel travel along the dominant axis before a movement counts as a swipe.
	/// </summary>
	public int treshold = 10;
	/// <summary>
	/// Seconds without any touch before the panel fades out by itself.
	/// </summary>
	public float appTime = 10;

	int direction;
	int fingerCount;

	/// <summary>
	/// One flag per required finger; set flags are only cleared by init.
	/// </summary>
	bool[] correctMoves;

	string[] fingerInstructionText = {"iki", "üç"};
	string[] directionInstructionText = {"sağa", "sola", "yukarı", "aşağı"};

	/// <summary>
	/// Indexed like directionInstructionText: right, left, up, down.
	/// </summary>
	Vector2[] directionVectors = {new Vector2(1,0), new Vector2(-1,0), new Vector2(0,1), new Vector2(0,-1)};
	Vector2[] inputDirectionVectors;

	Vector2[] firstPressPos;
	Vector2[] secondPressPos;

	Vector3 currentSwipe;

	bool runApp;
	bool fadeIn;
	bool fadeOut;
	float fadeValue;

	Color bgColor;
	Color txtColor;
	Color exitColor;

	float waitingTime;

	public void init()
	{
		// Random.Range with ints excludes the upper bound, so direction is 0 to 3 and fingerCount
		// is 0 or 1. That means two or three fingers, hence the +2 array sizes.
		direction = Random.Range(0,4);
		fingerCount = Random.Range(0,2);

		inputDirectionVectors = new Vector2[fingerCount + 2];
		firstPressPos = new Vector2[fingerCount + 2];
		secondPressPos = new Vector2[fingerCount + 2];

		correctMoves = new bool[fingerCount + 2]; 
		for(int i = 0 ; i < correctMoves.Length ; i++){
			correctMoves[i] = false;
		}

		transform.GetChild(0).gameObject.GetComponent<Text>().text = "Bu özelliğe erişebilmek için " + fingerInstructionText[fingerCount] +" parmağınızla "
		+ directionInstructionText[direction] + " doğru swipe hareketi yapın";

		bgColor = GetComponent<Image>().color;
		txtColor = transform.GetChild(0).gameObject.GetComponent<Text>().color;
		exitColor = transform.GetChild(1).gameObject.GetComponent<Image>().color;


		// Clearing first keeps repeated init calls from stacking exit handlers.
		transform.GetChild(1).gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
		transform.GetChild(1).gameObject.GetComponent<Button>().onClick.AddListener(() => {exit();});



		runApp = true;
		fadeIn = true;
		fadeOut = false;


		// With raycast targets on, the panel blocks touches to UI beneath it.
		GetComponent<Image>().raycastTarget = true;
		transform.GetChild(0).gameObject.GetComponent<Text>().raycastTarget = true;
		transform.GetChild(1).gameObject.GetComponent<Image>().raycastTarget = true;

		waitingTime += Time.deltaTime;
	}

	void Update()
	{
		if (runApp)
		{
			waitingTime += Time.deltaTime;

			if (waitingTime > appTime)
			{
				fadeOut = true;
				waitingTime = 0;
			}

			if(Input.touchCount > 0)
			{
				waitingTime = 0;
			}

			if (fadeIn)
			{
				// Lerping toward 1 by deltaTime*3 eases in; the fade counts as done above 0.99.
				fadeValue = Mathf.Lerp(fadeValue,1,Time.deltaTime * 3);
				GetComponent<Image>().color = new Color(bgColor.r, bgColor.g , bgColor.b ,fadeValue);
				transform.GetChild(0).gameObject.GetComponent<Text>().color = new Color(txtColor.r, txtColor.g , txtColor.b ,fadeValue);
				transform.GetChild(1).gameObject.GetComponent<Image>().color = new Color(exitColor.r, exitColor.g , exitColor.b ,fadeValue);

				if (fadeValue > 0.99f) fadeIn = false; 
			}

			if (fadeOut)
			{
				fadeIn = false;
				fadeValue = Mathf.Lerp(fadeValue,0,Time.deltaTime * 3);
				GetComponent<Image>().color = new Color(bgColor.r, bgColor.g , bgColor.b ,fadeValue);
				transform.GetChild(0).gameObject.GetComponent<Text>().color = new Color(txtColor.r, txtColor.g , txtColor.b ,fadeValue);
				transform.GetChild(1).gameObject.GetComponent<Image>().color = new Color(exitColor.r, exitColor.g , exitColor.b ,fadeValue);

				// Below 0.1 the alpha snaps to 0 and runApp turns off, halting all Update work.
				if (fadeValue < 0.1f) 
				{ 
					GetComponent<Image>().color = new Color(bgColor.r, bgColor.g , bgColor.b ,0);
					transform.GetChild(0).gameObject.GetComponent<Text>().color = new Color(txtColor.r, txtColor.g , txtColor.b ,0);
					transform.GetChild(1).gameObject.GetComponent<Image>().color = new Color(exitColor.r, exitColor.g , exitColor.b ,0);
					fadeOut = false;
					runApp = false;
				}
			}

			// The touch index doubles as the finger slot; touches are only tracked while exactly
			// the required count is down.
			if (Input.touchCount == fingerCount + 2)
			{
				waitingTime = 0;
				for(int i = 0 ; i < Input.touchCount ; i++)
				{
					if(Input.GetTouch(i).phase == TouchPhase.Began && i < firstPressPos.Length )
					{
						firstPressPos[i] = Input.GetTouch(i).position;
					}

					// Each move re-measures from the touch's Began position, so the latest
					// direction wins.
					if(Input.GetTouch(i).phase == TouchPhase.Moved && i < secondPressPos.Length )
					{
						secondPressPos[i] = Input.GetTouch(i).position;
						Swipe(firstPressPos[i],secondPressPos[i],i);
					}
				}
			}

			bool allCorrect = true;

			for(int i = 0 ; i < correctMoves.Length ; i++)
			{
				if(!correctMoves[i]) 
				{
					allCorrect = false;
					break;
				}
			}

			if (allCorrect)
			{
				// While correctMoves stays all true, this block and Successful run every frame
				// until the fade-out finishes.
				GetComponent<Image>().raycastTarget = false;
				transform.GetChild(0).gameObject.GetComponent<Text>().raycastTarget = false;
				transform.GetChild(1).gameObject.GetComponent<Image>().raycastTarget = false;

				waitingTime = 0;

				fadeOut = true;
				fadeIn = false;
				Successful();


			}
		}
	}


	public void Swipe(Vector2 first, Vector2 second , int i){

		// Classification uses the diagonals; for example, up needs y >= x, y + x > 0 and |y| above
		// treshold. With treshold 10, swipe (5, 40) is up, and the other tests fail. Later tests
		// overwrite earlier ones, and a swipe under the threshold keeps the previous direction.
		currentSwipe = new Vector2(second.x - first.x, second.y - first.y);
		if(currentSwipe.y >= currentSwipe.x && currentSwipe.y >= 0 && currentSwipe.y + currentSwipe.x > 0 && Mathf.Abs(currentSwipe.y) > treshold){
			inputDirectionVectors[i] = new Vector2(0,1);
		}
		if(currentSwipe.y <= currentSwipe.x && currentSwipe.y <= 0 && currentSwipe.y + currentSwipe.x < 0 && Mathf.Abs(currentSwipe.y) > treshold){
			inputDirectionVectors[i] = new Vector2(0,-1);
		}
		if(currentSwipe.y >= currentSwipe.x && currentSwipe.x <= 0 && currentSwipe.y + currentSwipe.x < 0 && Mathf.Abs(currentSwipe.x) > treshold){
			inputDirectionVectors[i] = new Vector2(-1,0);
		}
		if(currentSwipe.y <= currentSwipe.x && currentSwipe.x >= 0 && currentSwipe.y + currentSwipe.x > 0 && Mathf.Abs(currentSwipe.x) > treshold){
			inputDirectionVectors[i] = new Vector2(1,0);
		}

		// A finger stays marked once it matches, even if it later moves another way.
		if(inputDirectionVectors[i] == directionVectors[direction])
		{
			correctMoves[i] = true;
		}


	}

	public void exit()
	{
		// Same shutdown as success, but without calling Successful.
		GetComponent<Image>().raycastTarget = false;
		transform.GetChild(0).gameObject.GetComponent<Text>().raycastTarget = false;
		transform.GetChild(1).gameObject.GetComponent<Image>().raycastTarget = false;

		waitingTime = 0;

		fadeOut = true;
		fadeIn = false;
	}

	public void Successful()
	{

	}
}
