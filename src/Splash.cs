/*
 * On Start, fires the animator's Splash trigger and plays its audio source at 0.1, 0.6 and 0.9
 * seconds. It also starts an analytics session that logs this screen, and loads build scene 1
 * after 2.3 seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Splash : MonoBehaviour {

	public AudioClip Bubble;
	bool SplashFlag=false;
	public GoogleAnalyticsV3 googleAnalytics;
	void Start()
	{
		GetComponent<Animator>().SetTrigger("Splash");
		StartCoroutine(SoundDelays());
		StartCoroutine(Delay());
		googleAnalytics = GameObject.Find("GAv3").GetComponent<GoogleAnalyticsV3>();
		googleAnalytics.StartSession();
		googleAnalytics.LogScreen("Splash");

	}
	IEnumerator SoundDelays()
	{
		yield return new WaitForSeconds (0.1f);
		GetComponent<AudioSource> ().Play ();
		yield return new WaitForSeconds (0.5f);
		GetComponent<AudioSource> ().Play ();
		yield return new WaitForSeconds (0.3f);
		GetComponent<AudioSource> ().Play ();

	}
	IEnumerator Delay()
	{
		yield return new WaitForSeconds (2.3f);
		Application.LoadLevel(1);
	}
}
