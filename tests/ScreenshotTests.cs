// The save screen, the photo, sharing and the donation upload, through the start's scene.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ScreenshotTests
{
	[Fact]
	public void TheSaveScreenSwitchesCamerasBackgroundsAndCollidersAndCloseSetsTheScaleBack()
	{
		Player player = Game.Start();
		string placed = player.Get("placed");
		player.Do("tap Save");
		Assert.Equal("Save Camera", player.Get("screen"));
		Assert.StartsWith("Pre-Share", player.Get("background"));
		// The save screen switches to its own camera and background, shows the car at scale 2.0
		// and turns off the Reset button's collider; Close puts back the camera, the background,
		// the placement and Reset.
		Assert.StartsWith("scale 2.0", player.Get("placed"));
		Assert.Null(Player.Touched("Reset"));
		player.Do("tap Close");
		Assert.Equal("Dashboard Camera", player.Get("screen"));
		Assert.StartsWith("Dashboard at", player.Get("background"));
		Assert.Equal(placed, player.Get("placed"));
		Assert.NotNull(Player.Touched("Reset"));
	}

	[Fact]
	public void TakingThePhotoShowsTheFinalScreenAndCloseGoesBackToTheSecondaryPanel()
	{
		Player player = Game.Start();
		player.Do("tap Save", "tap Take Photo");
		Assert.StartsWith("Final", player.Get("background"));
		Assert.True(Game.Child("Save Anchor", "Final Panel").active);
		Assert.False(Game.Child("Save Anchor", "Secondary Panel").active);
		// Close after the photo, then Save again, opens the secondary panel and not the final one.
		player.Do("tap Close", "tap Save");
		Assert.True(Game.Child("Save Anchor", "Secondary Panel").active);
		Assert.False(Game.Child("Save Anchor", "Final Panel").active);
	}

	[Fact]
	public void FacebookGetsThePhotoAsAPngOfTheScreen()
	{
		// The posts are kept in a static list that outlives one game, so it is emptied before this
		// start.
		FB.posts.Clear();
		Game.Start().Do("tap Save", "tap Take Photo", "tap Facebook");
		byte[] png = Assert.Single(FB.posts).Value;
		// A PNG opens with byte 137 and "PNG"; its IHDR width and height are big-endian at bytes
		// 16 and 20, so the low two bytes at 18-19 and 22-23 hold sizes under 65536.
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, png[..4]);
		Assert.Equal(Screen.width, (png[18] << 8) | png[19]);
		Assert.Equal(Screen.height, (png[22] << 8) | png[23]);
	}

	[Fact]
	public void TheTwitterPinOfDigitsSignsInAndTweetsThePhoto()
	{
		Twitter.tweets.Clear();
		Player player = Game.Start();
		player.Do("tap Save", "tap Take Photo", "tap Twitter", "tap PIN Input", "type 12ab34");
		// Tapping Twitter opens the sign-in address; typing "12ab34" leaves "1234" because letters
		// are dropped.
		Assert.Equal(Twitter.SignInUrl, Application.lastOpenedURL);
		Assert.Equal("1234", player.Get("pin"));
		player.Do("tap PIN Done");
		Assert.Single(Twitter.tweets);
		Assert.False(Game.Child("Save Anchor", "Twitter PIN Panel").active);
	}

	[Fact]
	public void ACancelledOrEmptyPinTweetsNothing()
	{
		Twitter.tweets.Clear();
		Player player = Game.Start();
		player.Do("tap Save", "tap Take Photo", "tap Twitter", "tap PIN Cancel");
		Assert.False(Game.Child("Save Anchor", "Twitter PIN Panel").active);
		player.Do("tap Twitter", "tap PIN Done");
		// Done with an empty PIN logs Twitter's refusal and tweets nothing; Cancel just closes the
		// panel.
		Assert.Contains("Error: Twitter refused the PIN", Game.Log);
		Assert.Empty(Twitter.tweets);
	}

	[Fact]
	public void DonatingUploadsThePhotoToTheServer()
	{
		// A new folder for this test, so the only file in it can be the one this upload stored.
		string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		int port = Game.FreePort();
		using (UploadServer.Start(port, folder))
		{
			// The commands run inside the using block, so the server is listening for the whole
			// upload and is disposed after it.
			Game.Start("http://127.0.0.1:" + port + "/").Do("tap Save", "tap Take Photo", "tap Donate");
		}
		string stored = Assert.Single(Directory.GetFiles(folder));
		// The server answers with the random name it stored the file under, and the game logs that
		// same name.
		Assert.Contains("Log: Uploaded: " + Path.GetFileName(stored), Game.Log);
		Assert.Equal(137, File.ReadAllBytes(stored)[0]);
	}

	[Fact]
	public void AnUploadThatNothingTakesLogsItsErrorAndTheDonationPageOpens()
	{
		// Nothing listens on the free port, so the upload fails with a logged error, and the
		// donation page still opens.
		Game.Start("http://127.0.0.1:" + Game.FreePort() + "/").Do("tap Save", "tap Take Photo", "tap Donate", "tap Make A Donation");
		Assert.Contains(Game.Log, line => line.StartsWith("Error: Upload failed: "));
		Assert.Equal("http://www.justgiving.com/sample-donation-page", Application.lastOpenedURL);
	}
}
