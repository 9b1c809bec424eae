/*
 * Shows a star as closed at start. After a set delay it either opens the star with effect and
 * sound, or keeps it closed.
 */
using System.Collections;
using UnityEngine;

public class ClearStar : MonoBehaviour
{
	public Texture starOpenTexture;
	public Texture starCloseTexture;
	
	public GUITexture starTexture;
	public GameObject effect;
	
	public AudioClip soundEffect;
	public float delay;
	
	void Start()
	{
		starTexture.texture = starCloseTexture;
		effect.SetActive(false);
	}
	
	/// <summary>
	/// This is a coroutine, so callers must pass it to StartCoroutine for the delay and the change
	/// to happen.
	/// </summary>
	public IEnumerator ShowStar(bool isOpen)
	{
		yield return new WaitForSeconds(delay);
		if(isOpen)
		{
			effect.SetActive(true);
			starTexture.texture = starOpenTexture;
			effect.SendMessage("ShowEffect",true);
			AudioManager.instance.PlayEffect(soundEffect);
		}
		else
		{
			starTexture.texture = starCloseTexture;
			effect.SetActive(false);
		}
	}
}
