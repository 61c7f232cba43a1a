/*
 * Switches between store tabs so that only the tab at tabIndex is visible, with its button
 * disabled and the button's second child shown. Choosing a tab also plays a click through the S&M
 * object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StoreControllerMain : MonoBehaviour
{
    public GameObject[] allTabs;
    public GameObject[] tabButtons;
    public int tabIndex;

    private void Awake()
    {
        tabIndex = 0;
        // Resets the store to tab 0 before anything else reads the tab state.
        CheckTabs();
    }

    // Use this for initialization
    void Start()
    {

    }

    public void Back()
    {

    }

    public void ChangeTab(int tabNum)
    {

        // Plays only if an object named S&M exists, and that object's fourth child must carry
        // OtherSounds, from which clip 0 is played.
        if (GameObject.Find("S&M") != null)
        {
            GameObject.Find("S&M").transform.GetChild(3).GetComponent<OtherSounds>().PlaySound(0);
        }

        this.tabIndex = tabNum;
        CheckTabs();
    }

    private void CheckTabs()
    {
        // The loop runs over allTabs, so tabButtons needs at least as many entries.
        for (int i = 0; i < allTabs.Length; i++)
        {
            if (i == tabIndex)
            {
                tabButtons[i].GetComponent<Button>().interactable = false;
                tabButtons[i].transform.GetChild(1).gameObject.SetActive(true);
                allTabs[i].SetActive(true);
            }
            else
            {
                tabButtons[i].GetComponent<Button>().interactable = true;
                tabButtons[i].transform.GetChild(1).gameObject.SetActive(false);
                allTabs[i].SetActive(false);
            }
        }
    }
}
