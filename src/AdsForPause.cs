/*
 * Counts pause clicks in PlayerPrefs and asks AdsManager to show an ad on every third counted
 * click.
 */
using UnityEngine;

public class AdsForPause : MonoBehaviour
{

	int counter;

	void Start()
	{
		counter=PlayerPrefs.GetInt("pauseCounter", 0);
	}

	public void PauseClick()
	{
		counter++;
		if (counter > 2)
		{
			counter=0;
			AdsManager.Instance.ShowAds();
		}
		PlayerPrefs.SetInt("pauseCounter", counter);
	}

	public void FakePause()
	{
		counter--;
	}
}
