using UnityEngine;
using System.Linq;

public class AdsManager : MonoBehaviour
{
	#region Singleton
	static AdsManager instance;
	public static AdsManager Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<AdsManager>();

			return instance;
		}
	}
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
	#endregion

	// Список агентов (классов, реализующих показ рекламы)
	AdsGladiator[] army;

	// Инициализация рекламы
	void Start()
	{
		army = GetComponentsInChildren<AdsGladiator>();
	}

	// Ищем "свободного" агента (который в данный момент не занят)
	AdsGladiator GetAgent()
	{
		return army.FirstOrDefault(agent => agent.delayTimer < 0);
	}

	// Вызов показа рекламы с задержкой
	public void ShowAds(float delay=0)
	{
		AdsGladiator agent = GetAgent();
		if (agent != null)
			agent.ExecuteAfter(delay);
	} 
}
