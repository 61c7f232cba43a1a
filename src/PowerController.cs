/*
 * Runs four consumable power-ups whose counts are stored in PlayerPrefs under Carrot, Cake, Helmet
 * and Radar. Each Use method spends one unit if any remain. Carrot adds energy at once, while
 * Cake, Helmet and Radar each start a 10-second timer. FixedUpdate counts the timers down and
 * derives the mode flags from them. It applies the effects through PlayerController.extraSpeed and
 * the helmet and radar objects, and drives each icon's fill and button state. CheckPowers
 * refreshes the count badges on start and after every Use call.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerController : MonoBehaviour
{

    /// <summary>
    /// These hold the seconds left on each timed power, and a value above 0 turns its mode on
    /// during FixedUpdate.
    /// </summary>
    public float cakeTimer, helmetTimer, radarTimer;

    public bool cakeMode, helmetMode, radarMode;

    public Image carrotImage, cakeImage, helmetImage, radarImage;

    public GameObject helmetObject, radarObject;

    // Use this for initialization
    public void Start()
    {
        CheckPowers();
    }

    /// <summary>
    /// Each icon's second child is a badge shown only when the count is above 0, and that badge's
    /// first child holds a Text showing the count.
    /// </summary>
    private void CheckPowers()
    {
        if (PlayerPrefs.GetInt("Carrot") > 0)
        {
            carrotImage.transform.GetChild(1).gameObject.SetActive(true);
            carrotImage.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("Carrot").ToString();
        }
        else
        {
            carrotImage.transform.GetChild(1).gameObject.SetActive(false);
        }

        if (PlayerPrefs.GetInt("Cake") > 0)
        {
            cakeImage.transform.GetChild(1).gameObject.SetActive(true);
            cakeImage.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("Cake").ToString();
        }
        else
        {
            cakeImage.transform.GetChild(1).gameObject.SetActive(false);
        }

        if (PlayerPrefs.GetInt("Helmet") > 0)
        {
            helmetImage.transform.GetChild(1).gameObject.SetActive(true);
            helmetImage.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("Helmet").ToString();
        }
        else
        {
            helmetImage.transform.GetChild(1).gameObject.SetActive(false);
        }

        if (PlayerPrefs.GetInt("Radar") > 0)
        {
            radarImage.transform.GetChild(1).gameObject.SetActive(true);
            radarImage.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("Radar").ToString();
        }
        else
        {
            radarImage.transform.GetChild(1).gameObject.SetActive(false);
        }
    }

    void FixedUpdate()
    {
        // The effect blocks read mode flags set at the end of the previous step, so a power starts
        // and ends one physics step after its timer changes.
        if (cakeMode)
        {
            this.GetComponent<PlayerController>().extraSpeed = 3f;
            // The fill shows the fraction of 10 seconds left; for example, 4 seconds left gives
            // 0.4.
            cakeImage.fillAmount = (cakeTimer / 10);
        }
        else
        {
            this.GetComponent<PlayerController>().extraSpeed = 0f;
            cakeImage.fillAmount = 1f;
        }

        if (helmetMode)
        {
            helmetObject.SetActive(true);
            helmetImage.fillAmount = (helmetTimer / 10);
        }
        else
        {
            helmetObject.SetActive(false);
            helmetImage.fillAmount = 1f;
        }

        if (radarMode)
        {
            radarObject.SetActive(true);
            radarImage.fillAmount = (radarTimer / 10);
        }
        else
        {
            radarObject.SetActive(false);
            radarImage.fillAmount = 1f;
        }

        if (cakeTimer > 0)
        {
            // The timer can end slightly below 0, and the else branch then clamps it to 0 and
            // turns the mode off.
            cakeTimer -= Time.deltaTime;
            cakeMode = true;
            // While a power runs its button is disabled, and once it ends the button is re-enabled
            // only if units remain in PlayerPrefs.
            cakeImage.GetComponent<Button>().interactable = false;
        }
        else
        {
            cakeTimer = 0f;
            cakeMode = false;
            if (PlayerPrefs.GetInt("Cake") > 0)
            {
                cakeImage.GetComponent<Button>().interactable = true;
            }
            else
            {
                cakeImage.GetComponent<Button>().interactable = false;
            }
        }

        if (PlayerPrefs.GetInt("Carrot") > 0)
        {
            carrotImage.GetComponent<Button>().interactable = true;
        }
        else
        {
            carrotImage.GetComponent<Button>().interactable = false;
        }

        if (helmetTimer > 0)
        {
            helmetTimer -= Time.deltaTime;
            helmetMode = true;
            helmetImage.GetComponent<Button>().interactable = false;
        }
        else
        {
            helmetTimer = 0f;
            helmetMode = false;
            if (PlayerPrefs.GetInt("Helmet") > 0)
            {
                helmetImage.GetComponent<Button>().interactable = true;
            }
            else
            {
                helmetImage.GetComponent<Button>().interactable = false;
            }
        }

        if (radarTimer > 0)
        {
            radarTimer -= Time.deltaTime;
            radarMode = true;
            radarImage.GetComponent<Button>().interactable = false;
        }
        else
        {
            radarTimer = 0f;
            radarMode = false;
            if (PlayerPrefs.GetInt("Radar") > 0)
            {
                radarImage.GetComponent<Button>().interactable = true;
            }
            else
            {
                radarImage.GetComponent<Button>().interactable = false;
            }
        }
    }

    /// <summary>
    /// Carrot has no timer and raises PlayerController.energyPower by 10 immediately.
    /// </summary>
    public void UseCarrot()
    {
        if (PlayerPrefs.GetInt("Carrot") > 0)
        {
            PlayerPrefs.SetInt("Carrot", PlayerPrefs.GetInt("Carrot") - 1);
            this.GetComponent<PlayerController>().energyPower += 10.0f;
        }
        // CheckPowers runs whether or not a unit was spent, so the badge is refreshed either way.
        CheckPowers();
    }

    public void UseCake()
    {
        if (PlayerPrefs.GetInt("Cake") > 0)
        {
            PlayerPrefs.SetInt("Cake", PlayerPrefs.GetInt("Cake") - 1);
            // The timer is assigned rather than added to, so a repeat call restarts it at 10
            // seconds instead of extending it.
            cakeTimer = 10f;
        }
        CheckPowers();
    }

    public void UseHelmet()
    {
        if (PlayerPrefs.GetInt("Helmet") > 0)
        {
            PlayerPrefs.SetInt("Helmet", PlayerPrefs.GetInt("Helmet") - 1);
            helmetTimer = 10f;
        }
        CheckPowers();
    }

    public void UseRadar()
    {
        if (PlayerPrefs.GetInt("Radar") > 0)
        {
            PlayerPrefs.SetInt("Radar", PlayerPrefs.GetInt("Radar") - 1);
            radarTimer = 10f;
        }
        CheckPowers();
    }
}
