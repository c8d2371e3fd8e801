/*
 * Drives the game end to end, one test per job: each test starts fresh from GameTest at
 * StartSurface, feeds text commands through Do, steps frames, and then asserts on scene names,
 * object states, component values, saved prefs or lines the game wrote to the console. A fixed
 * "frames n" pins a timing the test relies on, while Until allows up to 300 frames where the
 * timing is not pinned. The tests share static game state, which is why GameTest turns off
 * parallel runs and resets prefs and GameData flags before each one.
 */
using UnityEngine;
using Xunit;

/// <summary>One test a job of shared/jobs.md, run as examples/Play runs them.</summary>
public class JobTests : GameTest
{
	[Fact]
	public void Job01_StartSurfaceButtonsReachGameData()
	{
		Do("click Rate", "click MoreGames");
		// Lines splits the log only on '\n', so each expected text must be a whole logged line.
		Assert.Contains("Rate", Lines);
		Assert.Contains("MoreGame", Lines);
		Do("click HelpButton", "frames 4");
		Assert.Equal("Help", Application.loadedLevelName);
		Do("key escape", "frames 4", "click Play", "frames 4");
		Assert.Equal("ChooseLevel", Application.loadedLevelName);
		GameData.SetSound(false);
		ToLevel(1);
		Assert.True(Get<AudioSource>("EngineSound").mute);
	}

	[Fact]
	public void Job02_ChooserPagesFollowTheDragAndSnap()
	{
		ToChooser();
		// Pages moves to x -18 after a 400-pixel drag left and to -36 after a further 100-pixel
		// one, so both drags move it by the same 18.
		Do("drag 600 300 200 300", "frames 40");
		Assert.Equal(-18, Find("Pages").transform.position.x, 3);
		Assert.Equal(33, Get<tk2dSprite>("Dot1").spriteId);
		Assert.Equal(32, Get<tk2dSprite>("Dot2").spriteId);
		Do("drag 400 300 300 300", "frames 40");
		Assert.Equal(-36, Find("Pages").transform.position.x, 3);
		Do("click MoreGames");
		Assert.Contains("MoreGame", Lines);
		Do("key escape", "frames 4");
		Assert.Equal("StartSurface", Application.loadedLevelName);
		Do("click Play", "frames 5", "click Back", "frames 4");
		Assert.Equal("StartSurface", Application.loadedLevelName);
	}

	[Fact]
	public void Job03_AnOpenLevelLoadsOnceAndALockedOneIgnoresClicks()
	{
		// Two stars on level 1 open level 2 only: Button_3 stays locked, so clicking it must start
		// no loading widget.
		PlayerPrefs.SetInt("Level1", 2);
		ToChooser();
		Assert.True(Find("Star1_2").activeSelf);
		Assert.False(Find("Star1_3").activeSelf);
		Assert.False(Find("Number3").activeSelf);
		Do("click Button_3");
		Assert.Null(Find("LoadingWidget(Clone)"));
		// Button_1 is clicked after level 2 began loading; currentLevel staying 2 shows that the
		// second click was ignored.
		Do("click Button_2", "click Button_1");
		Assert.Equal(2, GameData.currentLevel);
		Assert.NotNull(Find("LoadingWidget(Clone)"));
		Do("frames 55");
		Assert.Equal("ChooseLevel", Application.loadedLevelName);
		Assert.True(Until(() => Application.loadedLevelName == "Airport"));
	}

	[Fact]
	public void Job04_TheLoadingWidgetLastsUntilTheLevelIsUp()
	{
		ToChooser();
		Do("click Button_1");
		Assert.True(Until(() => Application.loadedLevelName == "Airport"));
		// The widget outlives the scene change and goes one frame after the car and the level
		// clone are found.
		Assert.NotNull(Find("LoadingWidget(Clone)"));
		Assert.True(Until(() => Find("Car") != null));
		Assert.NotNull(Find("Level(Clone)"));
		Do("frames 1");
		Assert.Null(Find("LoadingWidget(Clone)"));
	}

	[Fact]
	public void Job05_GasBrakeSteeringLightsAndTimer()
	{
		ToLevel(6);
		Assert.Equal("TIME:194s", Get<tk2dTextMesh>("TimeText").text);
		var car = Car.GetInstance();
		// Gas at axis 0.5 must give torque 10 with no brake, steer 15 and only the right light on.
		Do("press Gas", "axis 0.5", "frames 5");
		Assert.Equal(10, car.wfl.motorTorque);
		Assert.Equal(0, car.wbl[0].brakeTorque);
		Assert.Equal(15, car.wfr.steerAngle);
		Assert.True(car.rightLight.enabled && !car.leftLight.enabled);
		Assert.True(car.currentMotoSound.isPlaying && car.currentMotoSound.volume > 0);
		// Letting go of gas puts carBreakToque on the back wheels; pressing Brake puts 100 on the
		// fronts and lights both sides.
		Do("release Gas", "axis 0", "frames 1");
		Assert.Equal(car.carBreakToque, car.wbr[0].brakeTorque);
		Do("press Brake", "frames 1");
		Assert.Equal(100, car.wfl.brakeTorque);
		Assert.True(car.rightLight.enabled && car.leftLight.enabled);
		Do("release Brake", "click Direction", "press Gas", "frames 1");
		Assert.Equal(-10, car.wfr.motorTorque);
	}

	[Fact]
	public void Job06_GodCameraFollowsAndIsPulledInFrontOfObstacles()
	{
		ToLevel(1);
		Do("move Car 30 0 0", "frames 1");
		Assert.Equal(25, Find("GodCamera").transform.position.x, 3);
		var wall = new GameObject("Wall");
		// The wall box spans y 4 to 5 and z -5.5 to -4.5, and the camera's asserted z of -4.5 is
		// the face toward the car at z 0, where the stub's Raycast puts its hit point.
		wall.AddComponent<Collider>().size = new Vector3(100, 1, 1);
		wall.transform.position = new Vector3(30, 4.5f, -5);
		Do("frames 1");
		Assert.Equal(-4.5f, Find("GodCamera").transform.position.z, 3);
		Do("click View");
		Assert.True(Find("FirstCamera").activeSelf && !Find("GodCamera").activeSelf);
		Do("click View");
		Assert.True(!Find("FirstCamera").activeSelf && Find("GodCamera").activeSelf);
	}

	[Fact]
	public void Job07_PauseMenuStopsTheGameAndItsButtonsWork()
	{
		ToLevel(1);
		Do("click Stop", "frames 1");
		Assert.True(Find("StopMenu").activeSelf);
		string time = Get<tk2dTextMesh>("TimeText").text;
		Do("frames 60");
		Assert.Equal(time, Get<tk2dTextMesh>("TimeText").text);
		Do("click Continue");
		Assert.False(Find("StopMenu").activeSelf);
		Assert.False(GameData.isStop);
		var car = Car.GetInstance();
		// StopRetry reloads the level, so a different Car instance must exist six frames later.
		Do("click Stop", "click StopRetry", "frames 6");
		Assert.NotSame(car, Car.GetInstance());
		Do("click Stop", "click StopChoose", "frames 4");
		Assert.Equal("ChooseLevel", Application.loadedLevelName);
	}

	[Fact]
	public void Job08_ObstaclesCostTimeOrEndTheGame()
	{
		ToLevel(1);
		float time = GameData.gameTime;
		// The car enters the obstacle, leaves it and enters again over three frames; the assertion
		// allows 3 seconds in all for this, plus three frames of clock time.
		Do("move Car -10 0 10", "frames 1", "move Car 0 0 0", "frames 1", "move Car -10 0 10", "frames 1");
		Assert.Equal(time - 3 - 3 * Time.deltaTime, GameData.gameTime, 3);
		Assert.True(Get<AudioSource>("DongtaiSound").isPlaying);
		Do("move Car 10 0 10", "frames 1");
		Assert.True(GameData.isGameOver);
		Assert.True(Get<AudioSource>("JingtaiSound").isPlaying);
		Assert.Contains("Vibrate", Lines);
	}

	[Fact]
	public void Job09_ParkingInBothCubesMakesTheSprayButtonFlash()
	{
		ToLevel(1);
		Assert.Equal(0.15f, Find("Arrow").transform.position.y, 3);
		Assert.Equal(0.15f, Find("StopStage").transform.position.y, 3);
		var flash = Get<FlashControl>("Mode");
		// Parked at z 20 with a turn of 10, the flash must not have started by frame 25 but must
		// have started by frame 35.
		Do("move Car 0 0 20 10", "frames 25");
		Assert.False(flash.inFlashing);
		Do("frames 10");
		Assert.True(flash.inFlashing);
	}

	[Fact]
	public void Job10_SprayingPutsTheFireOutAndWins()
	{
		ToLevel(1);
		Assert.Equal(0.5f, Get<AudioSource>("Fire").volume, 2);
		Do("move Car 0 0 20", "click Mode", "frames 1");
		Assert.False(Find("TruckMenu").activeSelf);
		Assert.True(Find("SprayMenu").activeSelf);
		Assert.True(Car.GetInstance().rigidbody.isKinematic);
		Do("press Spray", "frames 30");
		// Thirty frames of spraying must bring the emission under 41, the light under 2 and the
		// gauge under 194 without yet winning.
		Assert.True(Get<FireParticleControl>("Fire").maxEmission < 41);
		Assert.True(Get<Light>("FireLight").intensity < 2);
		Assert.True(Get<tk2dTiledSprite>("WaterGauge").dimensions.y < 194);
		Assert.False(GameData.isWin);
		Assert.True(Until(() => Find("WinMenu(Clone)") != null));
	}

	[Fact]
	public void Job11_WinMenuShowsStarsThenButtonsAndNextLoadsTheNextLevel()
	{
		ToLevel(1);
		// A time of 100 lies between the thresholds of 75 and 120 that RuleTests pins, so two
		// stars grow: the first by frame 40 and the second by frame 100, while the third stays at
		// scale 0.
		GameData.gameTime = 100;
		GameMain.GetInstance().SetGameWin();
		Do("frames 40");
		Assert.Equal(1, Find("WinStar1").transform.localScale.x);
		Assert.Equal(0, Find("WinStar2").transform.localScale.x);
		Do("frames 60");
		Assert.Equal(1, Find("WinStar2").transform.localScale.x);
		Assert.Equal(0, Find("WinStar3").transform.localScale.x);
		Assert.Equal(1.2f, Get<AudioSource>("StarSound").pitch);
		Assert.Equal(1, Find("NextLevel").transform.localScale.x);
		Do("click Replay");
		Assert.False(GameData.isWin);
		Do("frames 6");
		var car = Car.GetInstance();
		GameMain.GetInstance().SetGameWin();
		Do("frames 1", "click NextLevel");
		Assert.Equal(2, GameData.currentLevel);
		Assert.True(Until(() => Car.GetInstance() != car));
	}

	[Fact]
	public void Job12_GameOverMenuGrowsInAndPlaysItsSoundLater()
	{
		ToLevel(1);
		GameData.isGameOver = true;
		// The game-over sound starts between frames 11 and 20, and by then the menu is fully
		// grown.
		Do("frames 10");
		Assert.False(Get<AudioSource>("GameOverSound").isPlaying);
		Do("frames 10");
		Assert.True(Get<AudioSource>("GameOverSound").isPlaying);
		Assert.Equal(1, Find("GameOverMenu").transform.localScale.x);
		var car = Car.GetInstance();
		Do("click OverRetry");
		Assert.True(Until(() => Car.GetInstance() != car));
		Do("click OverBack", "frames 4");
		Assert.Equal("StartSurface", Application.loadedLevelName);
	}

	[Fact]
	public void Job13_HelpPagesSlideAndLeaveAtEitherEnd()
	{
		Do("click HelpButton", "frames 5", "click Next", "frames 40");
		// One Next slides the pages to x -3.3; two more reach the last page, which hides Next and
		// shows MainMenu.
		Assert.Equal(-3.3f, Find("HelpPages").transform.position.x, 3);
		Do("click Next", "click Next", "frames 40");
		Assert.True(Find("MainMenu").activeSelf && !Find("Next").activeSelf);
		Do("click MainMenu", "frames 4");
		Assert.Equal("StartSurface", Application.loadedLevelName);
		Do("click HelpButton", "frames 5", "click Previous", "frames 4");
		Assert.Equal("StartSurface", Application.loadedLevelName);
	}

	[Fact]
	public void Job14_TutorialShowsEachWidgetThenGoes()
	{
		ToLevel(1);
		Assert.Equal(0, Find("Tip2").transform.localScale.x);
		Do("click TutorialButton");
		Assert.Equal(0, Find("Tip1").transform.localScale.x);
		Assert.Equal(1, Find("Tip2").transform.localScale.x);
		Do("click TutorialButton", "click TutorialButton");
		Assert.Null(Find("Tutorial"));
	}

	[Fact]
	public void Job15_WheelModelsSitOnTheGroundAndSpin()
	{
		ToLevel(1);
		var model = Find("WheelFLModel").transform;
		Assert.Equal(0.5f, model.position.y, 3);
		Car.GetInstance().wfl.rpm = 60;
		Do("frames 15");
		Assert.True((model.rotation * Vector3.forward).z < 0);
		Do("move Car 0 5 0", "frames 1");
		Assert.Equal(5.2f, model.position.y, 3);
	}

	[Fact]
	public void Job16_SceneChangerLoadsTheNamedSceneShowingProgress()
	{
		changeScene.changeSceneName = "Help";
		Application.LoadLevel("ChangeScene");
		Do("frames 2");
		// string.Empty + 0.25f formats the float with the current culture, so the expected text
		// follows the machine's decimal separator.
		Assert.Equal(string.Empty + 0.25f, Get<tk2dTextMesh>("Progress").text);
		Do("frames 3");
		Assert.Equal("Help", Application.loadedLevelName);
	}

	[Fact]
	public void Job17_HouseAdShowsTheBannerAndOpensItsLink()
	{
		ToLevel(1);
		GameData.isGameOver = true;
		Assert.True(Until(() => Find("Banner")?.GetComponent<UITexture>() != null));
		Assert.Equal("housead", Find("Banner").transform.root.name);
		var banner = (Texture2D)Get<UITexture>("Banner").material.mainTexture;
		// The texture must hold exactly AdServer.Banner's bytes, and a click must log OpenURL with
		// AdServer.LinkUrl.
		Assert.Equal(AdServer.Banner, banner.imageBytes);
		Do("click Banner", "frames 2");
		Assert.Contains("OpenURL: " + AdServer.LinkUrl, Lines);
	}
}
