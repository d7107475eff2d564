/*
 * Shows or hides a UI panel through its CanvasGroup. With pause set to true, Open freezes time and
 * Close resumes it, so callers should pass the same flag to both.
 */
using UnityEngine;

public class Window : MonoBehaviour {

	public void Open(bool pause)
	{
		if(pause)
		{
			Time.timeScale = 0;
		}
		GetComponent<CanvasGroup>().alpha = 1;
		GetComponent<CanvasGroup>().interactable = true;
		GetComponent<CanvasGroup>().blocksRaycasts = true;
	}


	public void Close(bool pause)
	{
		if(pause)
		{
			Time.timeScale = 1;
		}
		GetComponent<CanvasGroup>().alpha = 0;
		GetComponent<CanvasGroup>().interactable = false;
		GetComponent<CanvasGroup>().blocksRaycasts = false;
	}

}
