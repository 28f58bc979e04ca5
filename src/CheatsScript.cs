/*
 * Hides its object on Awake; its cheats wipe all PlayerPrefs and reload scene 0, or add to
 * "scores".
 */
using UnityEngine;

public class CheatsScript : MonoBehaviour
{
    void Awake()
    {
        gameObject.SetActive(false);
    }

	public void ResetProgress()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		Application.LoadLevel(0);
	}

	public void AddMoney(int amount)
	{
		// An unset key reads as 0, so adding 50 stores 50.
		PlayerPrefs.SetInt("scores", amount + PlayerPrefs.GetInt("scores", 0));
		PlayerPrefs.Save();
	}
}
