/*
 * Pins the thresholds and branches that the job tests rest on, with the same GameTest base: each
 * test sets prefs or game values directly, steps frames and checks a boundary from both sides.
 * Several tests reload level 1 with ToLevel partway through, so a second case starts fresh while
 * the saved prefs persist.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules and branches the jobs rest on.</summary>
public class RuleTests : GameTest
{
	[Fact]
	public void GradeFollowsTheThresholdsAndOnlyABetterOneIsSaved()
	{
		// The pairs put the grade steps at 120, 75 and 25, each reached inclusively: for example,
		// 120 gives 3 while 119.5 gives 2.
		foreach (var (time, grade) in new[] { (120f, 3), (119.5f, 2), (75f, 2), (74.5f, 1), (25f, 1), (24.5f, 0) })
		{
			PlayerPrefs.DeleteAll();
			ToLevel(1);
			GameData.gameTime = time;
			GameMain.GetInstance().SetGameWin();
			Do("frames 1");
			Assert.Equal(grade, PlayerPrefs.GetInt("Level1", -1));
		}
		// Level1 now holds 0 from the last pass, and a win at the level's starting time must raise
		// it to 3.
		ToLevel(1);
		GameMain.GetInstance().SetGameWin();
		Do("frames 1");
		Assert.Equal(3, PlayerPrefs.GetInt("Level1", -1));
	}

	[Fact]
	public void LevelsOpenOnThePreviousLevelsStarsAndAllInDebugBuilds()
	{
		// One star on level 1 opens level 2, but a record of 0 on level 2 keeps level 3 locked.
		PlayerPrefs.SetInt("Level1", 1);
		PlayerPrefs.SetInt("Level2", 0);
		ToChooser();
		Assert.True(Get<tk2dUIItem>("Button_2").enabled);
		Assert.False(Get<Renderer>("Lock2").enabled);
		Assert.False(Get<tk2dUIItem>("Button_3").enabled);
		Assert.True(Get<Renderer>("Lock3").enabled);
		GameData.isDebugVersioin = true;
		Do("click Back", "frames 4", "click Play", "frames 4");
		Assert.True(Get<tk2dUIItem>("Button_20").enabled);
	}

	[Fact]
	public void CrashAndTimeoutEachShowTheGameOverMenuOnce()
	{
		ToLevel(1);
		// Thirty frames after the crash there must still be exactly one house ad.
		Do("move Car 10 0 10", "frames 30");
		Assert.Single(Object.FindObjectsOfType<houseadnew>());
		Assert.Equal(1, Find("GameOverMenu").transform.localScale.x);
		ToLevel(1);
		GameData.gameTime = 0.05f;
		Do("frames 30");
		Assert.True(GameData.isGameOver);
		Assert.Single(Object.FindObjectsOfType<houseadnew>());
		Assert.Equal(1, Find("GameOverMenu").transform.localScale.x);
	}

	[Fact]
	public void PauseFreezesBodiesAndGivesTheirVelocitiesBack()
	{
		ToLevel(1);
		var body = Get<Rigidbody>("DongtaiBody");
		body.velocity = new Vector3(1, 0, 2);
		body.angularVelocity = new Vector3(0, 3, 0);
		Do("click Stop", "frames 1");
		Assert.True(body.isKinematic);
		body.velocity = body.angularVelocity = Vector3.zero;	// a kinematic body stands still
		Do("click Continue", "frames 1");
		Assert.False(body.isKinematic);
		Assert.Equal(2, body.velocity.z);
		Assert.Equal(3, body.angularVelocity.y);
	}

	[Fact]
	public void ParkingCountsOnlyWithin20DegreesAndLeavingACubeStopsTheFlash()
	{
		ToLevel(1);
		var flash = Get<FlashControl>("Mode");
		// Read as degrees, 25 is past the 20 in the test name, and 345, 15 short of a full turn,
		// is within it.
		Do("move Car 0 0 20 25", "frames 40");
		Assert.False(flash.inFlashing);
		Do("move Car 0 0 20 345", "frames 1");
		Assert.True(flash.inFlashing);
		Do("move Car 0 0 10", "frames 1");
		Assert.False(flash.inFlashing);
	}

	[Fact]
	public void SprayingUsesWaterAndStopsWhenEmptyOrOutOfSprayMode()
	{
		ToLevel(1);
		var spray = SprayControl.GetInstance();
		var water = Get<ParticleEmitter>("waterSpray");
		Do("press Spray", "frames 1");
		Assert.False(spray.isSpraying);
		Do("click Mode", "press Spray", "frames 30");
		// Thirty frames of spraying leave 90 water; 300 more must empty it and stop both the
		// spraying and the emitter.
		Assert.Equal(90, spray.waterRemain, 1);
		Assert.True(spray.isSpraying && water.emit);
		Do("click Mode", "frames 1");
		Assert.False(spray.isSpraying || water.emit);
		Do("click Mode", "press Spray", "frames 300");
		Assert.Equal(0, spray.waterRemain);
		Assert.False(spray.isSpraying || water.emit);
		Do("press Spray", "frames 1");
		Assert.False(spray.isSpraying);
	}

	[Fact]
	public void SteeringWheelFollowsTheDragWithinOneTurn()
	{
		GameData.isPC = false;
		ToLevel(1);
		var wheel = Get<PanCtrl>("SteeringWheel");
		// This drag turns the wheel 90 degrees and sets steer to -7.5; the four quarter drags
		// after it would add 360 more, yet the angle stops at 360.
		Do("drag 260 150 160 250", "frames 1");
		Assert.Equal(90, wheel.angle, 1);
		Assert.Equal(90, wheel.transform.eulerAngles.z, 1);
		Assert.Equal(-7.5f, Car.GetInstance().wfl.steerAngle, 2);
		Do("drag 160 250 60 150", "drag 60 150 160 50", "drag 160 50 260 150", "drag 260 150 160 250");
		Assert.Equal(360, wheel.angle);
	}

	[Fact]
	public void LoadingBarShowsTheProgress()
	{
		ToChooser();
		Do("click Button_1");
		Assert.True(Until(() => Application.loadedLevelName == "Airport"));
		var bar = Get<tk2dTiledSprite>("LoadingBar");
		Do("frames 3");
		// The bar is 800 wide at full progress: half width three frames into Airport, and three
		// quarters one frame later.
		Assert.Equal(0.5f * 800, bar.dimensions.x);
		Do("frames 1");
		Assert.Equal(0.75f * 800, bar.dimensions.x);
	}

	[Fact]
	public void NextAfterTheLastLevelOnlyLoadsTheChooser()
	{
		ToLevel(20);
		GameMain.GetInstance().SetGameWin();
		Do("frames 1", "click NextLevel");
		Assert.True(Until(() => Application.loadedLevelName == "ChooseLevel"));
		Do("frames 60");
		Assert.Equal("ChooseLevel", Application.loadedLevelName);
		Assert.Null(Find("LoadingWidget(Clone)"));
	}
}
