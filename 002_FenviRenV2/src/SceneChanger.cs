/*
 * Loads the scene named SceneName when this object's collider is clicked.
 */
using UnityEngine;

public class SceneChanger : MonoBehaviour
{
	public string SceneName;
	
	void OnMouseDown () 
	{
		Application.LoadLevel(SceneName);
	}
}
