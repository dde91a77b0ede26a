/*
 * Drives the main menu. Awake applies the stored sound volume and shows a banner ad. OnPlay shows
 * a loading screen, and three seconds later it slides in level selection with the unlocked levels
 * enabled. OnBack plays that animation in reverse and hides the panel when it ends.
 * OnLevelSelection either unlocks a locked level through a rewarded video or stores the chosen
 * Level and loads the Gameplay scene.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

using UnityEngine.EventSystems;

using AddsHandlerReference;
public class MenuManager : MonoBehaviour {

	#region PRIVATE_VARS

	private AudioSource _audio;

	public AudioClip[] _clips;

	public Sprite[] _sounds;

	private Image _soundImage;

	private Animation _levelSelection;

	public GameObject _backButton;

	private GameObject _innerLevelSelection;

	public GameObject _loading;

	public GameObject _play;

	public int _unlockNumberofLevels;

	public List<Image> levelImage;
	public List<Image> levelbtnOb;
	#endregion

	#region UNITY_CALLS

	void Awake()
	{
		Debug.Log(GameObject.Find ("Missing Prefab"));
		_play = GameObject.Find ("Play");

		_audio = GetComponent<AudioSource> ();

		_levelSelection = GameObject.Find ("Level Selection").transform.GetChild (1).GetComponent<Animation> ();

		AudioListener.volume = PlayerPrefs.GetFloat ("Sound", 1);

		_soundImage = GameObject.Find ("Sound").GetComponent<Image>();

		soundImage ();

		AddsHandler.CacheInterstitalAdds();
        
		AddsHandler.ShowBannerAdd();

	}

	#endregion

	#region PRIVATE_METHOD
	void soundImage()
	{
		// Sound is stored as 1 or 0; a value of exactly 1 picks _sounds[1], and anything else
		// picks _sounds[0].
		_soundImage.sprite = PlayerPrefs.GetFloat ("Sound", 1) == 1 ? _sounds [1]:_sounds[0];
	}

	void soundSettings()
	{
		// Toggles between full and silent: a stored 1 gives volume 0, and any other stored value
		// gives 1.
		AudioListener.volume = PlayerPrefs.GetFloat ("Sound", 1) == 1 ? 0:1;

		PlayerPrefs.SetFloat ("Sound", AudioListener.volume);

		soundImage ();


	}
	#endregion

	public void OnPlay(GameObject _backButton)
	{
		_play.SetActive (false);

		_loading.SetActive (true);
        AddsHandler.ShowInterstitial2nd();

		Invoke ("playDelay", 3f);

		AddsHandler.CacheOutInterstitalAdds();

	}

	public void playDelay()
	{
		AddsHandler.AnalyticsCalls("Level Selection");

		_loading.SetActive (false);

		AddsHandler.ShowChartBoost();

		_backButton = _backButton == null ? _backButton : _backButton;

		_audio.PlayOneShot (_clips [0]);

		_levelSelection.gameObject.SetActive (true);

		_backButton.SetActive (true);

		_levelSelection ["Level-Selection-Animation"].speed = 1;

		// Animate Level-Selection

		_levelSelection.CrossFade ("Level-Selection-Animation");

		innerLevelProcessing ();

	}

	void innerLevelProcessing()
	{
		_innerLevelSelection = _innerLevelSelection == null ? GameObject.Find ("Inner-Level-Container").gameObject : _innerLevelSelection;

		// With no stored Unlock-Level, _unlockNumberofLevels is used instead; a value of 4 makes
		// the first four level buttons interactable.
		int _levelNumber = PlayerPrefs.GetInt ("Unlock-Level", _unlockNumberofLevels);

		for (int i = 0; i < _levelNumber; i++) {

			_innerLevelSelection.transform.GetChild (i).GetComponent<Button> ().interactable = true;
		}

	}

	public void OnLinks(string _links)
	{
		_audio.PlayOneShot (_clips [0]);

		Application.OpenURL (_links);
	}

	public void OnSound()
	{
		_audio.PlayOneShot (_clips [0]);

		soundSettings ();
	}

	public void OnBack()
	{

		_play.SetActive (true);

		_audio.PlayOneShot (_clips [0]);

		_backButton.SetActive (false);

		// Starting at the clip's end with speed -1 plays the slide backwards; the Invoke then
		// hides the panel once the clip's length has passed.
		_levelSelection ["Level-Selection-Animation"].time = _levelSelection ["Level-Selection-Animation"].length;

		_levelSelection ["Level-Selection-Animation"].speed = -1;

		_levelSelection.CrossFade ("Level-Selection-Animation");

		Invoke ("OnCompleteAnimation", _levelSelection ["Level-Selection-Animation"].time);
	}

	/// <summary>
	/// Levels the selection.
	/// </summary>
	/// <param name="_levelNumber">Level number.</param>
	public void OnLevelSelection(int _levelNumber)
	{
        print(_levelNumber);

        // levelImage and levelbtnOb are indexed by level number, while the button child index is
        // one lower, so level 3 uses child 2.
        if (levelImage[_levelNumber].gameObject.activeInHierarchy)
        {

            // The unlock runs only inside the first callback passed to ShowVideo, and the chosen
            // level is not loaded on this call.
            DXAdTool.Instance.ShowVideo(() =>
            {

                print("_levelNumber");

                _innerLevelSelection.transform.GetChild(_levelNumber - 1).GetComponent<Button>().interactable = true;

                levelImage[_levelNumber].gameObject.SetActive(false);

                levelbtnOb[_levelNumber].gameObject.SetActive(false);

            
            }, null);

            return;
        }

        _levelSelection.gameObject.SetActive(false);

        _loading.SetActive(true);

        AddsHandler.DestroyBannerAdd();

        _audio.PlayOneShot(_clips[0]);

        // Gamemanager reads this Level in Awake to pick which level prefab to spawn.
        PlayerPrefs.SetInt("Level", _levelNumber);

        Application.LoadLevel("Gameplay");
    }
	



	public void OnCompleteAnimation()
	{
		_levelSelection.gameObject.SetActive (false);

	}
}
