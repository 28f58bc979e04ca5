/*
 * Wraps one PlayerPrefs integer key as a persistent counter. Add reads the saved value, adds
 * amount and writes the sum back.
 */
using UnityEngine;
public class Deliveries
{
    private string _prefString;

    public Deliveries(string prefString)
    {
        _prefString = prefString;
    }

    public void Zero()
    {
        PlayerPrefs.SetInt(_prefString, 0);
    }

    public void Add(int amount=1)
    {
        PlayerPrefs.SetInt(_prefString, amount + Get());
    }

    public int Get()
    {
        return PlayerPrefs.GetInt(_prefString, 0);
    }
}
