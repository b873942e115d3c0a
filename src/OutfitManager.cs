/*
 * Switches outfits by activating each listed GameObject whose entry name matches the requested
 * name and deactivating all others.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class OutfitManager : MonoBehaviour {

	[SerializeField]
	public List<ClassName> Classes;

	public void SetOutfit(string className)
	{
		// Every entry is set, so an unmatched name hides them all and duplicate names show each
		// match.
		foreach (ClassName i in Classes)
			i.ClassObject.SetActive (i.Name == className);
	}

	[System.Serializable]
	public class ClassName
	{
		public string Name;
		public GameObject ClassObject;
	}
}
