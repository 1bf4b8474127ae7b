/*
 * Runs start-up through level runs and the Host's argument checks. The first test checks the
 * GameManager singleton, its layer-collision, gravity and quality settings, and the Alpha2 pad
 * toggle kept in PlayerPrefs. The second test checks which cartridge and mode pairs, and which
 * character numbers, make the start throw.
 */
using UnityEngine;
using Xunit;

public class StartUpTests
{
	[Fact]
	public void GameManagerSetsPhysicsQualityAndKeepsThePadSettingAndOneInstance()
	{
		// Alpha2 at frame 10 falls inside the ten steps at 599, so the pad setting flips from
		// before to 1 - before (0 to 1, or 1 to 0).
		Host host = TestSetup.Start("BE", "Adventure", "10:Alpha2");
		host.Steps(3);
		GameManager first = GameManager.Instance;
		Assert.Single(Object.FindObjectsOfType<GameManager>());
		Assert.True(Physics2D.GetIgnoreLayerCollision(8, 8));
		Assert.True(Physics2D.GetIgnoreLayerCollision(11, 8));
		Assert.True(Physics.GetIgnoreLayerCollision(23, 24));
		Assert.Equal(new Vector3(0, -30, 0), Physics.gravity);
		Assert.Equal(0, QualitySettings.GetQualityLevel());

		int before = SettingsManager.Instance.StatusPadCharacter;
		host.Steps(10);
		Assert.Equal(1 - before, SettingsManager.Instance.StatusPadCharacter);
		PlayerPrefs.DeleteAll();
		typeof(PlayerPrefs).GetMethod("ClearCache", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, null);
		Assert.Equal(1 - before, PlayerPrefs.GetInt("BEStatusPadCharacter"));
		Assert.Same(first, GameManager.Instance);

		// A later MS start reads -9.81, so the -30 gravity seen in the BE run is not left over
		// from one run to the next.
		TestSetup.Start("MS", "Adventure").Steps(3);
		Assert.Equal(new Vector3(0, -9.81f, 0), Physics.gravity);
	}

	[Fact]
	public void StartRefusesPairsWithoutModeTypeOrMapListAndCharactersOutsideTheList()
	{
		// Each of these four argument sets must throw ArgumentException, while XT UpWell with
		// character 3 starts and resolves to the XTAdventure mode type.
		foreach (string[] args in new[] { new[] { "BRO", "Adventure" }, new[] { "MS", "BeatYourScore" }, new[] { "BE", "UpWell" }, new[] { "US", "Adventure", "--character", "9" } })
			Assert.Throws<System.ArgumentException>(() => Host.Start(Options.Parse(args)));
		Assert.Equal(GameManager.GameModeType.XTAdventure, Scenes.ModeType(Host.Start(Options.Parse(new[] { "XT", "UpWell", "--character", "3" })).options));
	}
}
