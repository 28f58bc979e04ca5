using UnityEngine;
using UnityEngine.UI;

// Кнопка выбора уровня в меню
public class LevelButton : MonoBehaviour
{
	public int levelNumber = 1;
	public Text textLevelNumber;
	public GameObject imageLock;
	public GameObject[] stars;

	int levelStars = -1;

	// -1 закрыт, иначе число звезд
	public void SetStars(int n)
	{
		levelStars = n;
		imageLock.SetActive(n == -1);
		for (int i = 0; i < stars.Length; i++)
			stars[i].SetActive(i < n);
	}

	// по нажатию на кнопку
	public void btnClick()
	{
		if (levelStars != -1)
			FindObjectOfType<MenuManager>().btnLevel(levelNumber);
	}
}
