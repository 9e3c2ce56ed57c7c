/*
 * Gives the Button on this object a click that loads the scene named sceneName, when both exist.
 */
using UnityEngine;
using UnityEngine.UI;

public class switch_scenes : MonoBehaviour
{
	public string sceneName = string.Empty;
	
	private void Start()
	{
		Button _myButton = GetComponent<Button>();
		if(_myButton != null && sceneName != string.Empty)
			_myButton.onClick.AddListener(() =>{Application.LoadLevel(sceneName);});
	}
	
	private void Update()
	{
	
	}
}
