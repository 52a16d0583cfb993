// The intro and the main menu, driven through the example host as a player would.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
	/// <summary>
	/// Runs each command through the host in order and joins their outputs. A look's report is
	/// therefore part of the returned text. All tests drive one static host and SaveGame.current,
	/// which is why parallel runs are turned off.
	/// </summary>
	internal static string Run(params string[] lines) => string.Concat(System.Array.ConvertAll(lines, Host.Run));

	[Fact]
	public void IntroFadesInAndOutThenLoadsTheMenuAfterSixSecondsOrAtAnyKey()
	{
		Host.Start("intro");
		// The splash stands at 0.60 alpha after 1 s, is dark at 3 s and full again at 5.9 s. The
		// menu has loaded by 6.1 s.
		Assert.Contains("gui intro_splash alpha 0.60", Run("wait 1", "look"));
		Assert.Contains("gui intro_splash alpha 0.00", Run("wait 2", "look"));
		Assert.Contains("gui intro_splash alpha 1.00", Run("wait 2.9", "look"));
		Assert.Contains("scene main_menu", Run("wait 0.2", "look"));
		Host.Start("intro");
		// Any key skips the wait and loads the menu at once.
		Assert.Contains("scene main_menu", Run("key A", "look"));
	}

	[Fact]
	public void SettingsApplyQualityAndTheResolutionUnlessItIsZero()
	{
		Host.Start("intro");
		Assert.Contains("screen 1280x720, quality 3", Run("wait 0.1", "look"));
		Host.Start("intro");
		GameObject.Find("Settings").GetComponent<Settings>().resolution = Vector2.zero;
		// With a zero resolution, the screen keeps its earlier size of 1024x768 and only the
		// quality changes.
		Assert.Contains("screen 1024x768, quality 3", Run("wait 0.1", "look"));
	}

	[Fact]
	public void CameraGlidesToTheShownMenusMountAndOnlyThatMenuIsActive()
	{
		Host.Start("main_menu");
		Assert.DoesNotContain("NewGameMenu", Run("wait 0.1", "look"));
		string shown = Run("press NewGame", "wait 2", "look");
		Assert.Contains("NewGameMenu/Start", shown);
		Assert.DoesNotContain("Menus/MainMenu/", shown);
		Vector3 camera = GameObject.Find("Main Camera").transform.position;
		Assert.True(Vector3.Distance(camera, GameObject.Find("NewGameMenu/Mount").transform.position) < 0.5f);
	}

	[Fact]
	public void CommandShipChoiceWrapsAndSkipsShipsThatAreNotCommandShips()
	{
		Host.Start("main_menu");
		Assert.Contains("ShipType: text \"Cruiser\"", Run("press NewGame", "look"));
		string next = Run("press Next", "look");
		Assert.Contains("ShipType: text \"Frigate\"", next);
		Assert.Contains("ShipIcon: image icon_frigate", next);
		// Only the Cruiser and the Frigate are command ships, so Next wraps from the Frigate back
		// to the Cruiser, and Previous wraps the other way. Each change replaces the preview, so
		// it holds one child.
		Assert.Contains("ShipType: text \"Cruiser\"", Run("press Next", "look"));
		Assert.Contains("ShipType: text \"Frigate\"", Run("press Previous", "look"));
		Assert.Contains("ShipType: text \"Cruiser\"", Run("press Previous", "look"));
		Assert.Equal(1, GameObject.Find("ShipPreview").transform.childCount);
	}

	[Fact]
	public void ColourBoxTintsThePreviewAndTheToggleSetsFriendlyFire()
	{
		Host.Start("main_menu");
		Assert.Contains("Accent (Instance) (1.00, 0.00, 0.00, 1.00)", Run("press NewGame", "press Red", "look"));
		Run("press FriendlyFire");
		// Friendly fire starts on, and each press of the toggle flips it.
		Assert.False(SaveGame.current.allowFriendlyFire);
		Run("press FriendlyFire");
		Assert.True(SaveGame.current.allowFriendlyFire);
	}

	[Fact]
	public void NewGameSavesNamesAndShipAndTheSaveOutlivesTheScene()
	{
		Host.Start("main_menu");
		SaveGame save = SaveGame.current;
		Assert.Contains("scene game", Run("press NewGame", "press Next", "input FleetNamePanel Red Fleet", "press Start", "wait 0.1", "look"));
		Assert.Same(save, SaveGame.current);
		Assert.Single(Object.FindObjectsOfType<SaveGame>());
		Assert.Equal("Red Fleet", save.fleet_name);
		// The ship name keeps its default because only the fleet name was typed. Index 2 is where
		// the one Next press lands.
		Assert.Equal("DevOne", save.command_ship_name);
		Assert.Equal(2, save.command_ship_index);
	}

	[Fact]
	public void ExitQuits()
	{
		Host.Start("main_menu");
		Run("press Exit");
		// The host records the quit request in this flag, so the test process keeps running.
		Assert.True(Application.quit);
	}

	[Fact]
	public void TranslatorSetsTextsAndTooltipsAndAnUnknownLanguageChangesNothing()
	{
		Host.Start("main_menu");
		Text label = GameObject.Find("NewGame/Text").GetComponent<Text>();
		Assert.Equal("New game", label.text);
		Assert.Equal("Start a new campaign", GameObject.Find("NewGame").GetComponent<HoverText>().info);
		Translator translator = GameObject.Find("Translator").GetComponent<Translator>();
		label.text = "?";
		translator.language = "de-DE";
		// Copying the translator runs its start-up again with the unknown language. The label must
		// keep the "?" it was given.
		Object.Instantiate(translator);
		Assert.Equal("?", label.text);
	}
}
