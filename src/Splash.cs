/*
 * Runs the splash-time ad and screen setup through AddsHandler, then loads the Main Menu scene
 * after ten seconds.
 */
using UnityEngine;
using AddsHandlerReference;

public class Splash : MonoBehaviour {
	void Awake () {

		// Splash Screen

		AddsHandler.SetSplashPreferences ();

		AddsHandler.ScreenNeverSleep();

		AddsHandler.ChacheChartBoost ();

		Invoke ("loadMainMenu", 10f);
	}

	public void loadMainMenu()
	{

		Application.LoadLevel ("Main Menu");
	}
}
