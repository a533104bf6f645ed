// One test a job of the game, played through the start's scene with typed commands.
using UnityEngine;
using Xunit;

public class JobTests
{
	/// <summary>
	/// Full paths under the models folder, used both as the names of the category buttons to tap
	/// and as entries in the grid text.
	/// </summary>
	const string Rims = Game.Models + "RIM FBX", Kits = Game.Models + "FULLBODYKIT FBX", Lights = Game.Models + "HEADLIGHT FBX";

	[Fact]
	public void TheGameLoadsItsUiAndTurnsThePlatesOnAfterTwoSeconds()
	{
		Player player = Game.Start();
		Assert.Equal("Bootstrap, UI_AndroidGL1", player.Get("scenes"));
		Assert.StartsWith("_PAINT | _TEXTURES | _WRAPS | " + Rims, player.Get("grid"));
		// Right after the start the plates read off, and they show the ratings string only once
		// two seconds have been waited.
		Assert.Equal("off", player.Get("plates"));
		player.Do("wait 2");
		Assert.Equal("S3 E3", player.Get("plates"));
	}

	[Fact]
	public void TheWebPlayersBootstrapLoadsItsUiAndCar()
	{
		Player player = Game.Start(web: true);
		Assert.Equal("WebPlayer, UI_WebPlayer, Car_WebPlayer", player.Get("scenes"));
		Assert.StartsWith("_PAINT | _TEXTURES", player.Get("grid"));
	}

	[Fact]
	public void APartIsFittedAndReplacedWithinItsCategory()
	{
		Player player = Game.Start();
		CarBuilderController cbc = (CarBuilderController)Object.FindObjectOfType(typeof(CarBuilderController));
		// A null entry is added to the prefabs of part category 3; the asserts below expect the
		// game to go on without a crash.
		cbc._parts[3]._prefabs.Add(null);
		player.Do("tap " + Rims);
		Assert.Equal("ALLOYS_BIGWHEELS_ALLOYS1 | ALLOYS_SPORT_ALLOYS2 | ALLOYS_CLASSIC_ALLOYS3", player.Get("grid"));
		Assert.Equal("heading-RIM", player.Get("heading"));
		player.Do("tap ALLOYS_BIGWHEELS_ALLOYS1");
		Assert.Equal("Changeable", GameObject.Find("ALLOYS_BIGWHEELS_ALLOYS1 Model").tag);
		// With the big wheels fitted the placed text ends in height 0.10; after the sport rims
		// replace them it reads 0.00 and the first model is gone, so one category holds one rim at
		// a time.
		Assert.EndsWith("height 0.10", player.Get("placed"));
		player.Do("tap ALLOYS_SPORT_ALLOYS2");
		Assert.Equal("ALLOYS_SPORT_ALLOYS2", player.Get("fitted"));
		Assert.Null(GameObject.Find("ALLOYS_BIGWHEELS_ALLOYS1 Model"));
		Assert.EndsWith("height 0.00", player.Get("placed"));
		player.Do("tap Done", "tap " + Rims);
		// Back in the rims grid, the fitted rim is the only entry shown with its "-down" sprite.
		Assert.Equal("ALLOYS_BIGWHEELS_ALLOYS1 | ALLOYS_SPORT_ALLOYS2=ALLOYS_SPORT_ALLOYS2-down | ALLOYS_CLASSIC_ALLOYS3", player.Get("grid"));
		player.Do("tap Done", "tap " + Kits, "tap Full kit 1");
		// Calling RemoveRims directly after a kit is fitted must leave the kit as the fitted part.
		cbc.RemoveRims(Rims);
		Assert.Equal("Full kit 1", player.Get("fitted"));
	}

	[Fact]
	public void LightsAreAddedAndRemovedInTheirSeveralPartsCategory()
	{
		Player player = Game.Start();
		// Lights take several parts at once: each tap adds one, and tapping a fitted light again
		// removes just that one.
		player.Do("tap " + Lights, "tap LIGHTS_NEON_UNDERGLOW", "tap LIGHTS_LED_STRIP", "tap LIGHTS_HALO_RINGS");
		Assert.Equal("LIGHTS_NEON_UNDERGLOW, LIGHTS_LED_STRIP, LIGHTS_HALO_RINGS", player.Get("fitted"));
		Assert.Equal("neon True, LEDs True, lens RGBA(0.300, 0.400, 0.800, 0.000)", player.Get("lights"));
		player.Do("tap LIGHTS_NEON_UNDERGLOW");
		Assert.Equal("LIGHTS_LED_STRIP, LIGHTS_HALO_RINGS", player.Get("fitted"));
		Assert.StartsWith("neon False, LEDs True", player.Get("lights"));
		player.Do("tap Clear");
		Assert.Equal("", player.Get("fitted"));
		// Clear takes off every light and sets the lens colour back to RGBA(3, 3, 3, 0).
		Assert.Equal("neon False, LEDs False, lens RGBA(3.000, 3.000, 3.000, 0.000)", player.Get("lights"));
	}

	[Fact]
	public void BackWithTheRallyKitFittedDisablesItsButtons()
	{
		Player player = Game.Start();
		player.Do("tap " + Kits, "tap Full_Kit_4_Rally", "tap Done");
		foreach (string name in new[] { "_TEXTURES", "_WRAPS", Rims, Game.Models + "SPOILER FBX" })
			Assert.Contains(name + " (disabled)", player.Get("grid"));
		// Touched gives null for a disabled button, so the rims can't be tapped while the rally
		// kit is on.
		Assert.Null(Player.Touched(Rims));
		// Child index 8 is the ninth button of the grid; its image is dimmed to half alpha as the
		// disabled look.
		Assert.Equal(0.5f, GameObject.Find("Button Grid").transform.GetChild(8).GetComponentInChildren<UIImageButton>().target.color.a);
		Assert.NotNull(Player.Touched("_PAINT"));
	}

	[Fact]
	public void ResetTakesEveryPartOffAndPutsTheOriginalPaintBack()
	{
		Player player = Game.Start();
		player.Do("tap " + Kits, "tap Full kit 1", "tap Done", "tap _PAINT", "tap Red", "tap _Done", "tap Reset");
		Assert.Equal("", player.Get("fitted"));
		Assert.DoesNotContain("disabled", player.Get("grid"));
		// Reset takes off the kit and clears the disabled buttons, and the paint line shows the
		// original colour and material name again after the red swatch.
		Assert.Equal("RGBA(0.800, 0.100, 0.100, 1.000) Original-Changeable Material", player.Get("paint"));
	}

	[Fact]
	public void ASwatchPaintsTheCarAndDoneGoesBackToTheCategories()
	{
		Player player = Game.Start();
		player.Do("tap _PAINT");
		Assert.StartsWith("_Done | Yellow | Orange | Red", player.Get("grid"));
		player.Do("tap Red");
		Assert.StartsWith("RGBA(1.000, 0.000, 0.000, 1.000)", player.Get("paint"));
		// The material asset loaded from Resources keeps its original colour, so the red swatch
		// must not have been written into that asset.
		Assert.Equal("RGBA(0.800, 0.100, 0.100, 1.000)", ((Material)Resources.Load("Original-Changeable Material")).color.ToString());
		player.Do("tap _Done");
		Assert.StartsWith("_PAINT", player.Get("grid"));
	}

	[Fact]
	public void ATextureGoesOnTheCarTheFurShowsTheEarsAndClearTakesItOff()
	{
		Player player = Game.Start();
		player.Do("tap _TEXTURES");
		// Texture entries are their index and name, so tapping "2" picks the fur.
		Assert.Equal("0=Carbon | 1=Camo | 2=Fur", player.Get("grid"));
		player.Do("tap 2");
		Assert.EndsWith(" Fur", player.Get("paint"));
		Assert.EndsWith("Ears", player.Get("car"));
		player.Do("tap Clear", "tap Done", "tap _WRAPS");
		Assert.DoesNotContain("Fur", player.Get("paint"));
		Assert.Equal("0=Flames | 1=Stripes", player.Get("grid"));
		player.Do("tap 1");
		Assert.EndsWith(" Stripes", player.Get("paint"));
		// The ears show only with the fur texture; a wrap in its place hides them again.
		Assert.Contains("Ears (hidden)", player.Get("car"));
	}

	[Fact]
	public void TheCarTurnsByADragAndADoubleTapZoomsInAndOut()
	{
		Player player = Game.Start();
		string placed = player.Get("placed");
		float angle = float.Parse(player.Get("angle"));
		player.Do("drag Scroll Bar Background 100");
		// Adding 360 before the modulo keeps a turn across zero positive: an angle going from 10
		// to 310 gives (10 - 310 + 360) % 360 = 60.
		Assert.InRange((angle - float.Parse(player.Get("angle")) + 360f) % 360f, 50f, 70f);
		// Two taps in a row zoom the car in to scale 1.9 and blur the dashboard background; a
		// second double tap puts the placement back exactly as it was at the start.
		player.Do("tap Scroll Bar Background", "tap Scroll Bar Background");
		Assert.StartsWith("scale 1.9", player.Get("placed"));
		Assert.StartsWith("Dashboard Blurred", player.Get("background"));
		player.Do("wait 1", "tap Scroll Bar Background", "tap Scroll Bar Background");
		Assert.Equal(placed, player.Get("placed"));
		Assert.StartsWith("Dashboard at", player.Get("background"));
	}

	[Fact]
	public void TheGridScrollsPastItsThresholdAndTheArrowsPushIt()
	{
		Player player = Game.Start();
		player.Do("drag _WRAPS -300");
		// A drag of -300 passes the threshold and moves the grid past -600 without tapping the
		// category under it, so the grid still lists the categories.
		Assert.True(float.Parse(player.Get("scroll")) < -600f);
		Assert.StartsWith("_PAINT", player.Get("grid"));
		// Every Game.Start builds a new player and scene, so each part of this test begins from
		// the start's scroll position.
		player = Game.Start();
		player.Do("tap Right Arrow");
		Assert.Contains("Left Arrow=arrow-left-blank", Game.Start().Get("buttons"));
		player = Game.Start();
		player.Do("tap Right Arrow", "wait 1");
		// One push of the right arrow, given a second to settle, moves the grid into -900 to -500
		// and turns on the left arrow.
		Assert.InRange(float.Parse(player.Get("scroll")), -900f, -500f);
		Assert.Contains("Left Arrow=arrow-left |", player.Get("buttons"));
		player.Do("tap Right Arrow", "wait 1", "tap Right Arrow", "wait 1", "tap Right Arrow", "wait 4");
		Assert.Contains("Right Arrow=arrow-right-blank (disabled)", player.Get("buttons"));
		// After four pushes the grid stops near -1262 and the right arrow is shown blank and
		// disabled.
		Assert.InRange(float.Parse(player.Get("scroll")), -1265f, -1260f);
	}

	[Fact]
	public void ADragUnderTheThresholdMovesNothingAndStillTaps()
	{
		Player player = Game.Start();
		player.Do("drag _PAINT -20");
		// A drag of -20 is under the threshold: the scroll stays at its starting -417 and the
		// press still counts as a tap that opens the paint grid.
		Assert.Equal("-417", player.Get("scroll"));
		Assert.StartsWith("_Done", player.Get("grid"));
	}

	[Fact]
	public void TheButtonsGoToTheirLevelsAndHelpOpensAndClosesWithItsSoundOnce()
	{
		Player player = Game.Start();
		SetActiveRecursive help = GameObject.Find("Help").GetComponent<SetActiveRecursive>();
		AudioSource sound = help.Target.transform.Find("Close Help").GetComponent<AudioSource>();
		player.Do("tap Help");
		Assert.True(help.Target.active);
		player.Do("tap Close Help");
		Assert.False(help.Target.active);
		// Closing help plays the close button's sound; after the wait, a second open and close
		// does not play it again.
		Assert.True(sound.isPlaying);
		player.Do("wait 1", "tap Help", "tap Close Help");
		Assert.False(sound.isPlaying);
		player.Do("tap Save", "tap Take Photo", "tap Start Again", "wait 2");
		// Each scene load adds its name, so Start Again loads Bootstrap and the UI a second time,
		// and the plates come back after two seconds.
		Assert.Equal("Bootstrap, UI_AndroidGL1, Bootstrap, UI_AndroidGL1", player.Get("scenes"));
		Assert.Equal("S3 E3", player.Get("plates"));
		player.Do("tap Main Menu");
		Assert.EndsWith(", Car_WebPlayer", player.Get("scenes"));
		Assert.Equal("", player.Get("screen"));
		// Main Menu loads the web player's car scene, leaves no camera screen and removes the UI
		// Root.
		Assert.Null(GameObject.Find("UI Root"));
	}

	[Fact]
	public void TheScreenEffectsRunOverTheFrames()
	{
		Player player = Game.Start();
		UISprite swipe = GameObject.Find("Swipe").GetComponent<UISprite>(), fade = GameObject.Find("Fade").GetComponent<UISprite>(), hint = GameObject.Find("Hint").GetComponent<UISprite>();
		string frame = swipe.spriteName;
		float faded = fade.alpha;
		player.Do("wait 0.1");
		Assert.NotEqual(frame, swipe.spriteName);
		// Over a tenth of a second the fade drops by 0.04 to 0.06, about half its alpha a second,
		// and it is gone within two more seconds.
		Assert.InRange(fade.alpha, faded - 0.06f, faded - 0.04f);
		player.Do("wait 2");
		Assert.Equal(0f, fade.alpha);
		Assert.Equal(0f, hint.alpha);
		player.Do("wait 2");
		// The hint stays hidden at first, shows after about four seconds and is hidden again by
		// fifteen.
		Assert.Equal(1f, hint.alpha);
		player.Do("wait 11");
		Assert.Equal(0f, hint.alpha);
		Assert.Equal(new Vector3(1.25f, 800f / 768f, 1f).ToString(), GameObject.Find("Background Holder").transform.localScale.ToString());
	}

	[Fact]
	public void TheSoundManagerPlaysUnlessItIsPlaying()
	{
		Player player = Game.Start();
		AudioSource sound = GameObject.Find("Sound Manager").GetComponent<AudioSource>();
		player.Do("tap Help", "wait 0.5", "tap Help");
		Assert.True(sound.isPlaying);
		// The second tap of Help, half a second later, does not restart the sound, so it stops 0.3
		// seconds afterwards.
		player.Do("wait 0.3");
		Assert.False(sound.isPlaying);
	}

	[Fact]
	public void TheGarageDressesTheCarInItsMaterial()
	{
		Game.Start();
		foreach (string piece in new[] { "Body", "Front Bumper", "Back Bumper/Trunk" })
			Assert.Equal("Original-Changeable Material", GameObject.Find(piece).GetComponent<Renderer>().sharedMaterial.name);
	}
}
