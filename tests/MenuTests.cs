/*
 * Xunit tests for the main menu: each builds it with Program's Menu helper, calls its button
 * methods directly and checks PlayerPrefs, which panels are active, the loaded level name and
 * console lines.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Program;

public class MenuTests : SceneTest
{
	[Fact]
	public void StartUpSeedsPrefsAndBuildsTheLevelButtons()
	{
		MenuManager menu = Menu();
		// The default of 99 exposes any key left unset; a fresh start must store levelMax 6, sound
		// 1 and 0 stars for level 1, but -1 for levels 2 and 6.
		Assert.Equal(new[] { 6, 1, 0, 0, 0, -1, -1 }, new[] { "levelMax", "sound", "scores", "levelCurrent", "levelStars1", "levelStars2", "levelStars6" }.Select(key => PlayerPrefs.GetInt(key, 99)));
		Assert.Equal(6, menu.levelButtons.Length);
		LevelButton second = menu.levelButtons[1];
		Assert.Equal(("btnLevel2", 2, "2"), (second.name, second.levelNumber, second.textLevelNumber.text));
		Assert.Same(second.transform, second.textLevelNumber.transform.parent);
		Assert.Same(menu.panelLevels.transform, second.transform.parent);
		Assert.Equal("1", menu.levelButtons[0].textLevelNumber.text);
		// Only the first level's button shows no lock.
		Assert.Equal(new[] { false, true, true, true, true, true }, menu.levelButtons.Select(b => b.imageLock.activeSelf));
	}

	[Fact]
	public void AWinOpensTheNextLockedLevelKeepsStarsAndTheLastOpensNothing()
	{
		// Expected: the -1 at levels 2 and 5 becomes 0 because levels 1 and 4 hold stars, while
		// level 7 stays -1 since level 6 is the last.
		int[] stars = { 3, -1, 2, 1, -1, 2, -1 };
		for (int i = 0; i < stars.Length; i++)
			PlayerPrefs.SetInt("levelStars" + (i + 1), stars[i]);
		MenuManager menu = Menu();
		Assert.Equal(new[] { 3, 0, 2, 1, 0, 2, -1 }, Enumerable.Range(1, 7).Select(i => PlayerPrefs.GetInt("levelStars" + i)));
		// Level 3's two stars light the first two of its three star objects.
		Assert.Equal(new[] { true, true, false }, menu.levelButtons[2].stars.Select(s => s.activeSelf));
		Assert.False(menu.levelButtons[1].imageLock.activeSelf);
	}

	[Fact]
	public void StartShowsTheLevelPicker()
	{
		MenuManager menu = Menu();
		menu.btnStart();
		Assert.Equal((false, true), (menu.popupMainMenu.activeSelf, menu.popupLevels.activeSelf));
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void StartWithOneLevelLoadsItAtOnce()
	{
		// With one level, start skips the picker: levelCurrent becomes 1 and Game loads.
		MenuManager menu = Menu(1);
		menu.btnStart();
		Assert.Equal((1, true), (PlayerPrefs.GetInt("levelCurrent"), menu.textLoading.activeSelf));
		Assert.Equal("Game", Application.loadedLevelName);
	}

	[Fact]
	public void AnOpenLevelButtonLoadsItsLevel()
	{
		// Seeding 0 stars opens level 2; the next test shows that without it the button does
		// nothing.
		PlayerPrefs.SetInt("levelStars2", 0);
		MenuManager menu = Menu();
		menu.levelButtons[1].btnClick();
		Assert.Equal((2, true), (PlayerPrefs.GetInt("levelCurrent"), menu.textLoadingLevel.activeSelf));
		Assert.Equal("Game", Application.loadedLevelName);
	}

	[Fact]
	public void ALockedLevelButtonDoesNothing()
	{
		MenuManager menu = Menu();
		menu.levelButtons[1].btnClick();
		Assert.Equal((0, false), (PlayerPrefs.GetInt("levelCurrent"), menu.textLoadingLevel.activeSelf));
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void TheSoundButtonTurnsSoundOffThenOn()
	{
		MenuManager menu = Menu();
		var listener = GameObject.Find("Main Camera").GetComponent<AudioListener>();
		// Each toggle flips the sound pref, the camera's AudioListener and the button sprite
		// together.
		menu.btnSoundOnOff();
		Assert.Equal((0, false, menu.soundDisabled), (PlayerPrefs.GetInt("sound"), listener.enabled, menu.imageSoundButton.sprite));
		menu.btnSoundOnOff();
		Assert.Equal((1, true, menu.soundEnabled), (PlayerPrefs.GetInt("sound"), listener.enabled, menu.imageSoundButton.sprite));
	}

	[Fact]
	public void QuitAndLinkReachTheApplication()
	{
		MenuManager menu = Menu();
		// OpenURL and Quit are seen only as console lines, which Log captures.
		string log = Log(() =>
		{
			menu.OpenGameURL("https://example.com/game");
			menu.btnQuit();
		});
		Assert.Contains("Application.OpenURL: https://example.com/game", log);
		Assert.Contains("Application.Quit", log);
	}

	[Fact]
	public void CheatsHideThemselvesAddMoneyAndResetProgress()
	{
		Menu();
		var cheats = UI<CheatsScript>("Cheats");
		Assert.False(cheats.gameObject.activeSelf);
		// AddMoney adds to scores, so 50 + 25 = 75; ResetProgress deletes the key and reloads
		// Menu, after which the old MenuManager compares equal to null.
		cheats.AddMoney(50);
		cheats.AddMoney(25);
		Assert.Equal(75, PlayerPrefs.GetInt("scores"));
		Assert.Contains("Application.LoadLevel: Menu", Log(cheats.ResetProgress));
		Assert.False(PlayerPrefs.HasKey("scores"));
		Assert.True(Object.FindObjectOfType<MenuManager>() == null);
	}
}
