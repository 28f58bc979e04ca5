// Stand-in for the ad network's show component (GBNHZshow): no ad service here, ShowNow logs that an ad would show.
using UnityEngine;

public class GBNHZshow : MonoBehaviour
{
	public static GBNHZshow Instance => FindObjectOfType<GBNHZshow>();

	public void ShowNow()
	{
		Debug.Log("GBNHZshow: an ad would show now");
	}
}
