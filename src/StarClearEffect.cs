/*
 * Plays the star and coin pop-up effect. The payload is {score, time1, time2, time3}, and GetScore
 * schedules show and hide calls by method-name strings.
 */
using UnityEngine;

public class StarClearEffect : MonoBehaviour {
	
	public GameObject star1;
	public GameObject star2;
	public GameObject star3;
	public GameObject coin;
	
	public AudioClip soundstar12;
	public AudioClip soundstar3;
	
	void Awake(){
		star1.SetActive(false);
		star2.SetActive(false);
		star3.SetActive(false);
		coin.SetActive(false);
	}
	
	/// <summary>
	/// Each earned star shows at its time and hides 0.4 s later. One coin shows 0.7 s after the
	/// last earned star and hides 0.5 s after that. A score of 0 schedules nothing.
	/// </summary>
	void GetScore(object[] objs){
		int score = (int)objs[0];
		float time1 = (float)objs[1];
		float time2 = (float)objs[2];
		float time3 = (float)objs[3];
		
		if(score>=1)
		{
			Invoke("Showstar1",time1);
			Invoke("Hidestar1",time1+0.4f);
		}
		if(score>=2)
		{
			Invoke("Showstar2",time2);
			Invoke("Hidestar2",time2+0.4f);
		}
		if(score>=3)
		{
			Invoke("Showstar3",time3);
			Invoke("Hidestar3",time3+0.4f);
		}
		if(score==1){
			
			Invoke("Showcoin",time1+0.7f);
			Invoke("Hidecoin",time1+1.2f);
		}
		if(score==2){
			
			Invoke("Showcoin",time2+0.7f);
			Invoke("Hidecoin",time2+1.2f);
			
		}
		if(score==3)
		{
			
			Invoke("Showcoin",time3+0.7f);
			Invoke("Hidecoin",time3+1.2f);
		}
		
	}
	
	void Showstar1(){
		star1.SetActive(true);
		if(soundstar12 != null)
		{
			AudioManager.instance.PlayEffect(soundstar12);
		}
	}
	void Hidestar1(){
		star1.SetActive(false);
	}
	void Showstar2(){
		star2.SetActive(true);
		if(soundstar12 != null)
		{
			AudioManager.instance.PlayEffect(soundstar12);
		}
	}
	void Hidestar2(){
		star2.SetActive(false);
	}
	void Showstar3(){
		star3.SetActive(true);
		if(soundstar3 != null)
		{
			AudioManager.instance.PlayEffect(soundstar3);
		}
	}
	void Hidestar3(){
		star3.SetActive(false);
	}
	void Showcoin(){
		coin.SetActive(true);
	}
	void Hidecoin(){
		coin.SetActive(false);
	}
}
