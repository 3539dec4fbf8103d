/*
 * Starts the game from level 0 as a device does, through the host's registered levels and typed
 * commands, to check where new and returning devices land. A module initializer gives each test
 * process its own PlayerPrefs file before any test runs.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The start from level 0, as a device starts the game, through the host's levels and typed commands.
public class StartTests
{
	// every test run keeps its PlayerPrefs in a file of its own
	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void UseOwnPrefsFile()
	{
		// A module initializer runs before any test code, so every test process reads and writes
		// prefs under a temp folder named after its process id.
		Environment.SetEnvironmentVariable("GAME_PREFS_FILE", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId, "PlayerPrefs.txt"));
	}

	static void Start(string strUUID)
	{
		Host.Reset();
		PlayerPrefs.DeleteAll();
		// A null id leaves prefs empty, which is how a device on its first start looks.
		if (strUUID != null)
			PlayerPrefs.SetString("UUID", strUUID);
		Levels.Register();
		Commands.bRealTime = false;
		Host.Start(0);
		// Half a second in, the game must still be on level 0; the further 3 s let it move on.
		Commands.Run("wait 0.5");
		Assert.Equal(0, Application.loadedLevel);
		Commands.Run("wait 3");
	}

	[Fact]
	public void NewPlayerSeesTheTermsAndAgreeingLeadsToTheMainMenu()
	{
		Start(null);
		Assert.Equal("TOU2015", Application.loadedLevelName);
		Commands.Run("tap Agree");
		Commands.Run("wait 1");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// Agreeing to the terms gives the device a UUID.
		Assert.NotEqual(string.Empty, PlayerPrefs.GetString("UUID"));
	}

	[Fact]
	public void ReturningPlayerGoesToTheMainMenuWhoseButtonsAnswer()
	{
		Start("returning-device");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Commands.Run("tap Option");
		Commands.Run("wait 2");
		// Options is level 3.
		Assert.Equal(3, Application.loadedLevel);
	}

	[Fact]
	public void PartsTurnByTheirSpeedAndMarkEachObject()
	{
		Host.Reset();
		// Gets the text report of the parts command, which the asserts below search line by line.
		string strOut = Commands.Run("parts");
		Assert.Contains("SimpleRotate after 1.0 s: localEulerAngles (20.0, 15.0, 5.0)", strOut);
		Assert.Contains("  Gizmos.DrawSphere (0.0, 0.0, 0.0) radius 0.25", strOut);
		Assert.Contains("  Gizmos.DrawSphere (1.9, 0.2, -0.5) radius 0.25", strOut);
		Assert.Contains("  Gizmos.DrawSphere (1.9, 1.1, -0.1) radius 0.25", strOut);
	}
}
