/*
 * Restores normal time on start, then offers reloading the main scene or quitting.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class VictoryScreen : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		Time.timeScale = 1;
	}
	
	public void Restart () 
	{
		Application.LoadLevel("_SCENE_");
	}
	
	public void Exit()
	{

		Application.Quit();
		
	}
}
