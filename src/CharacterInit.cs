/*
 * Rebuilds a character from saved choices: it removes existing models under this transform, reads
 * the unit name, weapon and armor numbers from PlayerPrefs, loads lower and upper models from
 * Resources and sets matching hand and armor sprites. Awake runs this at startup, ResetAll reruns
 * it, and isNegative carries a flipped upper model into its replacement.
 */
using UnityEngine;

public class CharacterInit : MonoBehaviour {

    public string activeCharacter;
    public  int armorIndex;
    public int weaponIndex;

    public bool isNegative;

    void Awake()
    {
        if (transform.childCount > 0)
        {
            Debug.Log(transform.childCount);
            var childrenCount = transform.childCount;
            transform.parent.localScale = new Vector3(4.59777f, 4.59777f, 4.59777f);

            // Each pass destroys child 0; DestroyImmediate removes it at once, so the next child
            // slides into slot 0, and two children need exactly two passes.
            for (int i = 0; i < childrenCount; i++)
            {
                // Child 0 is the upper model placed by init, so its flip decides isNegative;
                // nothing in this class clears the flag once set.
                if (i == 0)
                {
                    if (transform.GetChild(0).transform.localScale.y < 0)
                    {
                        isNegative = true;
                    }
                }
                Debug.Log(transform.childCount);
                DestroyImmediate(transform.GetChild(0).gameObject);
            }
        }

        weaponIndex = PlayerPrefs.GetInt("Weapon");
        armorIndex = PlayerPrefs.GetInt("Armor");

        activeCharacter = PlayerPrefs.GetString("Unit");

        init();

    }

    public void ResetAll()
    {
        Awake();
    }

    void init()
    {
        // SetParent keeps world placement, so a model's local scale is divided by the parent's
        // scale; on a reset, with 4.59777 set, a model of world scale 1 gets about 0.2175 locally,
        // and the final rescale to 6 makes it about 1.3.
        Transform downModel = Instantiate(Resources.Load<Transform>("Characters/Down/" + activeCharacter));
        downModel.SetParent(transform);
        downModel.SetAsFirstSibling();
        downModel.transform.localPosition = new Vector3(0.16f, 0, 0);
        downModel.transform.localEulerAngles = new Vector3(0, 0, 0);

        Transform upModel = Instantiate(Resources.Load<Transform>("Characters/Up/" + activeCharacter));
        upModel.SetParent(transform);
        // Inserted first after the lower model, the upper model ends at index 0 and the lower at
        // 1, the order Awake reads on the next reset.
        upModel.SetAsFirstSibling();
        upModel.transform.localPosition = new Vector3(0, 0, 0);
        upModel.transform.localEulerAngles = new Vector3(0, 0, 90);

        if (isNegative)
        {
            upModel.transform.localScale = new Vector3(upModel.transform.localScale.x, -upModel.transform.localScale.y, upModel.transform.localScale.z);
        }
        // Objects named with 1 get Down sprites and those named with 0 get Up sprites, each set on
        // the found object's first child.
        if (weaponIndex > 0)
        {
            GameObject.Find("HandRight1").transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Characters/Down/Weapons/" + weaponIndex.ToString());
            GameObject.Find("HandLeft1").transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Characters/Down/Weapons/" + weaponIndex.ToString());
            GameObject.Find("HandRight0").transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Characters/Up/Weapons/" + weaponIndex.ToString());
            GameObject.Find("HandLeft0").transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Characters/Up/Weapons/" + weaponIndex.ToString());
        }
        else
        {
            GameObject.Find("HandRight1").transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = null;
            GameObject.Find("HandLeft1").transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = null;
            GameObject.Find("HandRight0").transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = null;
            GameObject.Find("HandLeft0").transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = null;
        }
        if (armorIndex > 0)
        {
            GameObject.Find("Armor1").transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Characters/Down/Armors/" + armorIndex.ToString());
            GameObject.Find("Armor0").transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Characters/Up/Armors/" + armorIndex.ToString());
        }
        else
        {
            GameObject.Find("Armor1").transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = null;
            GameObject.Find("Armor0").transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = null;
        }

        transform.parent.localScale = new Vector3(6, 6, 6);
    }

	void Update () {
	
	}
}
