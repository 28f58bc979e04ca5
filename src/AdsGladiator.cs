using UnityEngine;

// Класс выполняющий реальный вызов рекламы
public class AdsGladiator : MonoBehaviour
{
	int _mercyTime;

	public float delayTimer = -10;

	// Задержка выполения вызова рекламы (например, за одну единицу времени всеми агентами может вызваться 
	// несколько показов рекламы)
	public void ExecuteAfter(float delay, int mercyTime = 0)
	{
		delayTimer = delay;
		_mercyTime = mercyTime;
	}

	void Update()
	{
		// если задержка выставлена, отсчитываем время, затем вызываем показ рекламы
		if (delayTimer >= 0)
		{
			delayTimer -= Time.unscaledDeltaTime;
			if(delayTimer<=0)
			{
				ExecuteNow(_mercyTime);
			}
		}
	}

	public void ExecuteNow(int mercyTime = 0)
	{
	    GBNHZshow showerTop = GBNHZshow.Instance;
		if(showerTop!=null)
	    	showerTop.ShowNow();
	}
}
