/*
 * Hides its GameObject on Awake, then logs and reactivates it when ShowStar runs.
 */
using UnityEngine;


public class ShowStars : MonoBehaviour
{
	private void Awake()
	{
		gameObject.SetActive(false);
	}

	private void ShowStar()
	{
        Debug.Log("showstar");
		gameObject.SetActive(true);
	}
}
