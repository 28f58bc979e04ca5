using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Menu controller. Awake seeds PlayerPrefs defaults and builds the level buttons before any button
/// handler can run.
/// </summary>
public class MenuManager : MonoBehaviour {

	[Header("Game Parameters")]
	public int LevelMax = 6;

	[Header("GUI")]
	public GameObject popupMainMenu;
	public GameObject popupLevels;
	public GameObject popupOptions;
	public GameObject textLoading;
	public GameObject textLoadingLevel;

	[Header("Button Audio On/Off")]
	public Image imageSoundButton;
	public Sprite soundEnabled;
	public Sprite soundDisabled;

	[Header("Buttons Select Level")]
	public GameObject panelLevels;
	public GameObject levelButton;
	public LevelButton[] levelButtons;

	[Header("Main Camera")]
	public Camera cameraMain;
	public AudioListener cameraAudioListener;

	[Header("Sounds")]
	public AudioSource soundEffects;
	public AudioSource music;

	private float ftimer = 0;

	public void OpenGameURL(string sURL)
	{
		Application.OpenURL(sURL);
	}
	// завершить игру
	public void btnQuit()
	{ 
		Application.Quit();
	}
	
	/////////////////////// MAIN ///////////////////////

	///////////// старт (открыть меню выбора уровней)
	public void btnStart()
	{
		Time.timeScale = 1f;
		
		// levelMax is rewritten from LevelMax on every Awake, so a one-level game skips the picker
		// and starts level 1 directly.
		if (PlayerPrefs.GetInt("levelMax") == 1)
		{
			PlayerPrefs.SetInt("levelCurrent", 1);
			textLoading.SetActive(true);
			Application.LoadLevel("Game");
		}
		else 
		{
			popupMainMenu.SetActive(false);	// выключить основное меню
			popupLevels.SetActive(true);	// включить меню выбора уровней
		}
	}

	// по нажатию на кнопку с номером уровня
	public void btnLevel(int n)
	{
		Debug.Log("<color=yellow><b>Уровень " + n + " загружен</b></color>");
		Time.timeScale = 1f;						// вывести игру из паузы	
		PlayerPrefs.SetInt("levelCurrent", n);		// запомнить текущий уровень
		textLoadingLevel.SetActive(true);
		Application.LoadLevel("Game");
	}

	/////////////////////// ИГРОВЫЕ НАСТРОЙКИ ///////////////////////
	
	// настройки по умолчанию
	public void PlayerPrefsLoad()
	{
		// Always overwritten rather than defaulted, so a changed LevelMax takes effect on the next
		// launch.
		PlayerPrefs.SetInt("levelMax", LevelMax);
		
		if (PlayerPrefs.HasKey("sound") == false)
			PlayerPrefs.SetInt("sound", 1);
		
		if (PlayerPrefs.HasKey("scores") == false)
			PlayerPrefs.SetInt("scores", 0); // очки в игре
		
		if (PlayerPrefs.HasKey("levelCurrent") == false)
			PlayerPrefs.SetInt("levelCurrent", 0);	// текущий уровень
		
		// первый уровень
		if (PlayerPrefs.HasKey("levelStars1") == false)
			PlayerPrefs.SetInt("levelStars1", 0);								// уровень открыт
		

		// Stars per level: -1 locked, 0 open, above 0 won. Level 1 is seeded to 0 first, so this
		// loop never locks it.
		for (int i = 1; i <= LevelMax; i++) // уровни начинаются с 1-го уровня
		{
			if (PlayerPrefs.HasKey("levelStars" + i) == false)
				PlayerPrefs.SetInt("levelStars" + i, -1);							// уровень закрыт
			else if (PlayerPrefs.GetInt("levelStars" + i) > 0 && i != PlayerPrefs.GetInt("levelMax"))	// если был пройден 
			{
				// A win unlocks the next level only while it is still locked, so earned stars
				// survive. The levelMax check avoids a key past the last level.
				if (PlayerPrefs.GetInt("levelStars" + (i+1)) == -1)
					PlayerPrefs.SetInt("levelStars" + (i+1), 0);					// открыть следующий уровень
			}
		}
		
		// генерация кнопок выбора уровней
		if (LevelMax != 1)
		{
			// Slot i-1 holds level i. The scene's own button is level 1, and clones cover levels 2
			// to LevelMax.
			levelButtons = new LevelButton[LevelMax];
			
			levelButtons[0] = levelButton.GetComponent<LevelButton>();
			
			for (int i = 2; i <= LevelMax; i++)
			{
				GameObject clone = Instantiate(levelButton);
				// Setting parent keeps the world scale, so localScale is forced back to 1 below.
				clone.transform.parent = panelLevels.transform;
				clone.name = "btnLevel" + i;
				clone.GetComponent<LevelButton>().levelNumber = i;
				clone.GetComponent<LevelButton>().textLevelNumber.text = i.ToString();
				clone.transform.localScale = new Vector3(1f, 1f, 1f);
				
				levelButtons[i-1] = clone.GetComponent<LevelButton>();
			}

			LoadLevelButtons();
		}
	}

	// установить звезды (результат игрока) в кнопках выбора уровней по PlayerPrefs 
	public void LoadLevelButtons()
	{
		for (int i = 0; i < LevelMax; i++)
			levelButtons[i].SetStars(PlayerPrefs.GetInt("levelStars" + (i+1)));
	}

	///////////// включить/выключить звук
	public void btnSoundOnOff()
	{
		bool enabled;
		// Stored 0 means sound off, so pressing enables it and stores 1.
		if (PlayerPrefs.GetInt("sound") == 0) 
		{
			PlayerPrefs.SetInt("sound", 1);
			enabled = true;
			imageSoundButton.sprite = soundEnabled;
		}
		else 
		{
			PlayerPrefs.SetInt("sound", 0);
			enabled = false;
			imageSoundButton.sprite = soundDisabled;
		}

		// Needs an object named "Main Camera" that carries an AudioListener.
		GameObject.Find("Main Camera").GetComponent<AudioListener>().enabled = enabled;
	}
	
	/////////////////////// ЦИКЛ ИГРЫ ///////////////////////
	void Awake ()
	{
		PlayerPrefsLoad();
	}
	
	void Update () 
	{
		ftimer += Time.unscaledDeltaTime;	// для анимаций, независимо от timeScale
	}
}
