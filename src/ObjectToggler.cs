using UnityEngine;

public class ObjectToggler : MonoBehaviour {

	public string ButtonName;
	public Transform Target;
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyDown(ButtonName))
			Target.gameObject.SetActive(!Target.gameObject.activeSelf);
	}
}
