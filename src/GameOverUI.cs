/*
 * On start, silences music, requests a skippable video and logs two analytics events;
 * showLoadingScreen shows the loading object and calls Home one second later.
 */
using UnityEngine;

public class GameOverUI : BaseUI {
	public GameObject ref_loading;
	// Use this for initialization
	void Start () {
		if(!Constants.isMusicOn())
			GetComponent<AudioSource>().Stop();
		if(Singleton<GameController>.Instance.soundController != null)
			Singleton<GameController>.Instance.soundController.StopMusic ();
		IntegrationManager.Instance.ShowUnity_SkipableVideo ();
		IntegrationManager.Instance.UpdateAnalytics ("GameOver Selected Mission");
		IntegrationManager.Instance.UpdateAnalytics ("GameOverUI Screen");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void showLoadingScreen()
	{
		// Invoke waits in scaled time, so at timeScale 0 goToHome would never run.
		Time.timeScale = 1;
		ref_loading.SetActive (true);
		Invoke ("goToHome", 1.0f);
	}
	void goToHome()
	{
		Home ();
	}
}
