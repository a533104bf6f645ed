// The rules that the jobs rest on: ratings, conditions, the PIN validator and MD5.
using System.Linq;
using UnityEngine;
using Xunit;

public class RulesTests
{
	[Fact]
	public void RatingsAverageTheFittedPartsAndAreThreeAndThreeWithNone()
	{
		Player player = Game.Start();
		// With nothing fitted the score string is S3 E3.
		Assert.Equal("S3 E3", RatingsController.Get.GetCurrentScoreString());
		// Fitting a kit and an LED strip moves the score to S4 E3, and the plates show it after
		// the wait.
		player.Do("tap " + Game.Models + "FULLBODYKIT FBX", "tap Full kit 2", "tap Done", "tap " + Game.Models + "HEADLIGHT FBX", "tap LIGHTS_LED_STRIP", "wait 2");
		Assert.Equal("S4 E3", RatingsController.Get.GetCurrentScoreString());
		Assert.Equal("S4 E3", player.Get("plates"));
	}

	[Fact]
	public void RatingsPassOverALineThatIsNoRating()
	{
		Game.Start();
		RatingsController ratings = new GameObject("Ratings").AddComponent<RatingsController>();
		// One line that rates Full kit 1 as E1 S5 and one that is no rating.
		ratings._ratingsAsset = new TextAsset("Full kit 1 : E1 S5\nnot a rating\n");
		ratings._cbc = (CarBuilderController)Object.FindObjectOfType(typeof(CarBuilderController));
		// The frame awakens and starts the new component, so its setup has run before Recalculate
		// is called.
		PlayerLoop.RunFrame();
		ratings._cbc._parts[4]._currentPrefabs.Add(ratings._cbc._parts[4]._prefabs[0]);
		ratings.Recalculate();
		Assert.Contains("Warning: Couldn't deduce rating from line: not a rating", Game.Log);
		// The line that is no rating is logged as a warning and passed over; the good line still
		// rates the fitted prefab, and the string puts S before E whatever the order in the line,
		// so "E1 S5" gives "S5 E1".
		Assert.Equal("S5 E1", ratings.GetCurrentScoreString());
	}

	[Fact]
	public void AFullKitHidesTheBumpersAndDisablesItsButtonsUntilItIsCleared()
	{
		Player player = Game.Start();
		player.Do("tap " + Game.Models + "FULLBODYKIT FBX", "tap Full kit 1");
		// A full kit hides both bumpers and disables the side skirt button; Clear shows the
		// bumpers again and enables it.
		Assert.Equal("Body, Front Bumper (hidden), Back Bumper (hidden), Wheels, Ears (hidden), Full kit 1 Model", player.Get("car"));
		Assert.True(ConditionParser.ShouldBeDisabled(Game.Models + "SIDE SKIRT FBX"));
		player.Do("tap Clear", "tap Done");
		Assert.Equal("Body, Front Bumper, Back Bumper, Wheels, Ears (hidden)", player.Get("car"));
		Assert.False(ConditionParser.ShouldBeDisabled(Game.Models + "SIDE SKIRT FBX"));
		Assert.DoesNotContain("disabled", player.Get("grid"));
	}

	[Fact]
	public void ARuleHidesAnotherPartsModelWhileThatPartIsFitted()
	{
		Player player = Game.Start();
		// A rule line of the form "part : hide other part" hides the other part's model only while
		// the first part is fitted.
		ConditionParser.Deserialize("Wide wheel arches : hide ALLOYS_SPORT_ALLOYS2");
		player.Do("tap " + Game.Models + "RIM FBX", "tap ALLOYS_SPORT_ALLOYS2", "tap Done", "tap " + Game.Models + "WHEEL ARCH FBX", "tap Wide wheel arches");
		Assert.Contains("ALLOYS_SPORT_ALLOYS2 Model (hidden)", player.Get("car"));
		player.Do("tap Clear");
		Assert.EndsWith("ALLOYS_SPORT_ALLOYS2 Model", player.Get("car"));
	}

	[Fact]
	public void AnUnknownConditionLineIsPassedOver()
	{
		Player player = Game.Start();
		// The unknown line is warned about and skipped, while the next line is still read; its
		// disable takes effect only once Full kit 3 is fitted.
		ConditionParser.Deserialize("whatever this is\nFull kit 3 : disable _PAINT\n");
		Assert.Contains("Warning: Couldn't deduce condition from line: whatever this is", Game.Log);
		Assert.False(ConditionParser.ShouldBeDisabled("_PAINT"));
		player.Do("tap " + Game.Models + "FULLBODYKIT FBX", "tap Full kit 3");
		Assert.True(ConditionParser.ShouldBeDisabled("_PAINT"));
		Assert.False(ConditionParser.ShouldBeDisabled("_TEXTURES"));
	}

	[Fact]
	public void ThePinValidatorKeepsDigitsOnly()
	{
		UIInputNumberValidator validator = new UIInputNumberValidator();
		// NumbersOnly returns '\0' for a character it rejects; '/' and ':' sit on either side of
		// the digits in ASCII, so only "09" is kept.
		Assert.Equal("09", new string("/09:a".Select(c => validator.NumbersOnly("", c)).Where(c => c != '\0').ToArray()));
	}

	[Fact]
	public void Md5SumIsTheHexDigest()
	{
		// The digest of the empty string and of "hello" in lower-case hex, as MD5 defines them.
		Assert.Equal("d41d8cd98f00b204e9800998ecf8427e", MD5.Md5Sum(""));
		Assert.Equal("5d41402abc4b2a76b9719d911017c592", MD5.Md5Sum("hello"));
	}
}
