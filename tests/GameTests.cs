/*
 * Xunit tests for gameplay pieces: each builds objects through Program's helpers on a cleared
 * scene, runs frames with Host.Frame and checks components, PlayerPrefs and the console text
 * caught by Log.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Program;

public class GameTests : SceneTest
{
	[Fact]
	public void DeliveriesCountUnderTheirKey()
	{
		var deliveries = new Deliveries("taxi");
		// Add() counts one and Add(2) counts two, so Get and the PlayerPrefs key given to the
		// constructor must both read 3.
		deliveries.Add();
		deliveries.Add(2);
		Assert.Equal((3, 3), (deliveries.Get(), PlayerPrefs.GetInt("taxi")));
		deliveries.Zero();
		Assert.Equal(0, deliveries.Get());
	}

	[Fact]
	public void TheCarSetsItsControllerFromItsFeatures()
	{
		Car car = PlayerCar();
		Host.Frame();
		var rcc = car.GetComponent<RCCCarControllerV2>();
		Assert.Equal((90f, 1500f, 800f, 30f), (rcc.maxspeed, rcc.engineTorque, rcc.brake, rcc.highspeedsteerAngleAtspeed));
		// At speed level 2, UpdateRCC must lift maxspeed to 150 and torque to 2500, with the next
		// upgrade costing 200.
		car.speed.level = 2;
		car.UpdateRCC();
		Assert.Equal((150f, 2500f, 200), (rcc.maxspeed, rcc.engineTorque, car.speed.upgradePrice));
	}

	[Fact]
	public void UpgradePricesEndAtTheTablesEnds()
	{
		// Start values 0, 1, 9 and 10 must give prices 0, 75, 500 and 0.
		Assert.Equal(new[] { 0, 75, 500, 0 }, new[] { 0, 1, 9, 10 }.Select(value => new Car.Feature { startValue = value }.upgradePrice));
	}

	[Fact]
	public void ShopBarsPriceAndGroups()
	{
		CarStatInShop stat = Shop(200);
		// Empty, yellow and green bars must be 120, 60 and 40 wide; clearing the flag hides the
		// yellow one.
		stat.Picture(2, 6, true);
		Assert.Equal(new[] { 120f, 60f, 40f }, new[] { stat.barEmpty, stat.barYellow, stat.barGreen }.Select(bar => bar.rectTransform.sizeDelta.x));
		stat.Picture(2, 6, false);
		Assert.False(stat.barYellow.gameObject.activeSelf);
		stat.Price = 150;
		Assert.Equal(("150", 150), (stat.price.text, stat.Price));
		stat.Price = 0;
		Assert.Equal("MAX", stat.price.text);
		stat.ShowBuyButton(false);
		stat.ShowPriceGroup(false);
		Assert.Equal((false, false), (stat.buyButton.activeSelf, stat.price.transform.parent.gameObject.activeSelf));
	}

	[Fact]
	public void SoundsTakeAFreeSourceOrTheLastAndMusicItsOwn()
	{
		AudioController audio = Audio();
		Host.Frame();
		AudioSource first = audio.transform.GetChild(0).GetComponent<AudioSource>(), last = audio.transform.GetChild(1).GetComponent<AudioSource>();
		// The second sound must take child 1 because child 0 is busy; the third finds neither free
		// and replaces the last source's clip.
		AudioController.Instance.PlayGotOrder();
		AudioController.Instance.PlayConfirmOrder();
		Assert.Equal(("gotOrderClip", "confirmOrderClip"), (first.clip.name, last.clip.name));
		AudioController.Instance.PlayNotEnougthMoney();
		Assert.Equal(("gotOrderClip", "noMoney", true), (first.clip.name, last.clip.name, last.isPlaying));
		audio.PlayMenuMusic();
		Assert.Equal(("menuMusic", true), (audio.GetComponent<AudioSource>().clip.name, audio.GetComponent<AudioSource>().isPlaying));
	}

	[Fact]
	public void EveryThirdPauseShowsAnAdFromTheKeptManager()
	{
		AdsManager ads = Ads();
		Application.LoadLevel("Game");
		var pause = new GameObject("btnPause", typeof(AdsForPause)).GetComponent<AdsForPause>();
		Host.Frame();
		pause.PauseClick();
		pause.PauseClick();
		Assert.Equal(2, PlayerPrefs.GetInt("pauseCounter"));
		Assert.DoesNotContain("ad would show", Log(() => Host.Frame()));
		// Two clicks keep the counter at 2 with no ad; the third resets it to 0 and an ad shows.
		pause.PauseClick();
		Assert.Equal(0, PlayerPrefs.GetInt("pauseCounter"));
		Assert.Contains("ad would show", Log(() => Host.Frame()));
		Assert.Same(ads, AdsManager.Instance);
	}

	[Fact]
	public void FakePauseTakesOneCountBack()
	{
		Ads();
		var pause = new GameObject("btnPause", typeof(AdsForPause)).GetComponent<AdsForPause>();
		Host.Frame();
		pause.PauseClick();
		pause.PauseClick();
		// Two clicks give 2, FakePause takes it to 1, and the last click brings it back to 2.
		pause.FakePause();
		pause.PauseClick();
		Assert.Equal(2, PlayerPrefs.GetInt("pauseCounter"));
	}

	[Fact]
	public void ABusyAgentIsPassedOverAndTheDelayRunsInUnscaledTime()
	{
		AdsManager ads = Ads();
		Host.Frame();
		// With timeScale 0 the delays can only run down in unscaled time; the 1 s request goes to
		// the first agent and 0.5 to the second, and after 30 frames only the shorter has run out.
		Time.timeScale = 0;
		ads.ShowAds(1);
		ads.ShowAds(0.5f);
		ads.ShowAds(2);
		AdsGladiator[] agents = ads.GetComponentsInChildren<AdsGladiator>();
		Assert.Equal((1f, 0.5f), (agents[0].delayTimer, agents[1].delayTimer));
		Assert.Contains("ad would show", Log(() => Host.Frame(30)));
		Assert.True(agents[0].delayTimer > 0 && agents[1].delayTimer <= 0);
	}

	[Fact]
	public void WheelsComeOffAndOn()
	{
		Car car = PlayerCar();
		RCCWheelCollider[] wheels = car.GetComponentsInChildren<RCCWheelCollider>();
		car.GetComponent<WheelsDemon>().RemoveWheels();
		Assert.All(wheels, wheel => Assert.False(wheel.enabled));
		car.GetComponent<WheelsDemon>().ImproveWheels();
		Assert.All(wheels, wheel => Assert.True(wheel.enabled));
	}

	static float ArrowAngle(Vector3 target)
	{
		Arrow arrow = NavigationArrow(PlayerCar().transform, target);
		Host.Frame();
		return arrow.transform.localEulerAngles.z;
	}

	[Fact]
	public void TheArrowPointsFromTheCarToTheTargetInTheCamerasView()
	{
		// The expected angles are the target's angle from the +x axis wrapped into 0 to 360, so
		// (-50, -50) gives 225 rather than -135; the 2 is xunit's decimal precision.
		Assert.Equal(45, ArrowAngle(new Vector3(50, 0, 50)), 2);
	}

	[Fact]
	public void TheArrowTurnsLeftAndWrapsBehind()
	{
		Assert.Equal(135, ArrowAngle(new Vector3(-50, 0, 50)), 2);
		Assert.Equal(225, ArrowAngle(new Vector3(-50, 0, -50)), 2);
	}

	[Fact]
	public void TheTutorialArrowSwingsTenUnitsInUnscaledTimeAndReturns()
	{
		RectTransform rect = TutorialArrow(new Vector2(100, 40));
		// With time frozen, the swing must run on unscaled time: x must reach 110 and 90, and
		// deactivating restores (100, 40).
		Time.timeScale = 0;
		float[] xs = Enumerable.Range(0, 200).Select(i =>
		{
			Host.Frame();
			return rect.anchoredPosition.x;
		}).ToArray();
		Assert.Equal((110f, 90f), (xs.Max(), xs.Min()));
		rect.gameObject.SetActive(false);
		Assert.Equal(new Vector2(100, 40), rect.anchoredPosition);
	}
}
