/*
 * Fills a slider from 0 to 1 over progressTime seconds counted from start, then destroys its own
 * GameObject a quarter second after it fills.
 */
using UnityEngine;

public class BattleProgressBar : MonoBehaviour 
{
	public UISlider slider;
	public UILabel label;
	
	[HideInInspector]
	public float start;
	
	[HideInInspector]
	public float progressTime;
	
	private void Awake()
	{
		if (slider != null)
			slider.value = 0;
	}
	
	private void Update()
	{
		float t = Time.time;
		
		// Example: start 10 and progressTime 2 give 0.5 at time 11 and 1 from time 12 on.
		slider.value = (t - start <= progressTime) ? (t-start)/progressTime : 1;
			
		if (t > start + progressTime + 0.25f)
			Destroy(gameObject);
	}
	
	public void ShowBar(string text, float width = -1)
	{
		if (text != null)		
			label.text = text;
		else
		{
			label.gameObject.SetActive(false);
		}
	}
}
