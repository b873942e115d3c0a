/*
 * Toggles between a character info panel and a character select panel, starting with info shown;
 * each Activate call flips which panel is active.
 */
using UnityEngine;

public class OpenCharSettings : MonoBehaviour {

	public GameObject CharInfo;
	public GameObject CharSelect;

	private bool _IsActive;

	// Use this for initialization
	void Start () 
	{
		CharInfo.SetActive(true);
		CharSelect.SetActive(false);
	}


	public void Activate()
	{
		if(_IsActive)
		{
			CharInfo.SetActive(true);
			CharSelect.SetActive(false);
			_IsActive = false;
		}
		else
		{
			CharInfo.SetActive(false);
			CharSelect.SetActive(true);
			_IsActive = true;
		}

		
	}


}
