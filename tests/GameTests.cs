// The game scene, built from the example's scenes, driven by pointer, keys and UI presses.
// On screen at the start: Cruiser (640, 354), Hunter 1 (761, 414), Hunter 2 (821, 414),
// Guard (804, 354), Raider (1067, 545); the ground at (500, 500).
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static MenuTests;

public class GameTests
{
	/// <summary>
	/// Scene objects are found by name, so ships spawned from a prefab carry the (Clone) suffix and
	/// placed ones do not.
	/// </summary>
	static ShipController Ship(string name) => GameObject.Find(name).GetComponent<ShipController>();

	static ShipController Cruiser => Ship("Cruiser(Clone)");

	/// <summary>
	/// This is the controller's own list, not a copy, so each read shows whatever the last Run left
	/// selected.
	/// </summary>
	static System.Collections.Generic.List<ShipController> Selected => GUIController.current.selected_ships;

	// The screen that the intro's settings give, for the positions above.
	static void Begin(string scene)
	{
		Host.Start(scene);
		// The screen positions in the header comment hold only at this resolution.
		Screen.SetResolution(1280, 720, true);
	}

	static void StartGame(bool calm = false)
	{
		Begin("game");
		Run("wait 0.1");
		// Removing the Raider keeps the hunting enemy from moving ships or dealing damage while a
		// test measures them.
		if (calm) Object.Destroy(GameObject.Find("Raider"));
	}

	[Fact]
	public void GameStartsWithTheChosenCommandShipInTheFleetColourAndFriendlyFireRules()
	{
		Host.Start("game");
		// A game started without the menu still lets these two layers collide.
		Assert.False(Physics.GetIgnoreLayerCollision(24, 28));
		Begin("main_menu");
		// Next moves from the Cruiser to the Frigate. A single FriendlyFire press switches
		// friendly fire off, as MenuTests shows, and that is what makes the later ignore check
		// true.
		string game = Run("press NewGame", "press Next", "press Blue", "press FriendlyFire", "input ShipNamePanel Nova", "press Start", "wait 0.1", "look");
		ShipController ship = Ship("Frigate(Clone)");
		Assert.Equal(Vector3.zero, ship.transform.position);
		Assert.Equal(ShipController.TEAM.TEAM1, ship.team_membership);
		Assert.Equal(28, ship.gameObject.layer);
		Assert.Contains("Frigate(Clone)/Name: textmesh \"Nova\"", game);
		Assert.Contains("Frigate(Clone)/Hull: mesh at screen (640, 354) world (0.0, 0.0, 0.0) Hull (Instance) (0.50, 0.50, 0.50, 1.00), Accent (Instance) (0.00, 0.00, 1.00, 1.00)", game);
		Assert.True(Physics.GetIgnoreLayerCollision(24, 28));
	}

	[Fact]
	public void AsteroidsSpinAroundTheFieldAndOneThatHitsAShipDamagesItAndVanishes()
	{
		StartGame();
		Transform field = GameObject.Find("AsteroidField").transform;
		int count = field.childCount;
		Assert.InRange(count, 10, 19);
		// Every rock must lie between 5 and 50 units from the field's centre.
		Assert.All(field.Cast<Transform>(), a => Assert.InRange(Vector3.Distance(a.position, field.position), 5, 50));
		Transform rock = field.GetChild(0);
		Vector3 before = rock.eulerAngles;
		Run("wait 0.2");
		Assert.NotEqual(before, rock.eulerAngles);
		ShipController hunter = Ship("Hunter 1");
		rock.position = hunter.transform.position;
		Run("wait 0.04");
		// Hunter 1 starts with 300 health, so the hit must cost between 50 and 249. The field must
		// also lose exactly that one rock.
		Assert.InRange(hunter.health, 300 - 249, 300 - 50);
		Assert.Equal(count - 1, field.childCount);
	}

	[Fact]
	public void PlanetSpins()
	{
		StartGame();
		Transform planet = GameObject.Find("Planet").transform;
		float before = planet.eulerAngles.y;
		Run("wait 1");
		// Adding 360 before the modulo handles a wrap past 360. From 355 to 5 degrees gives (5 -
		// 355 + 360) % 360 = 10.
		Assert.Equal(10, (planet.eulerAngles.y - before + 360) % 360, 1);
	}

	[Fact]
	public void CameraZoomsWithinLimitsAndTiltsByHeight()
	{
		StartGame();
		Transform rig = GameObject.Find("CameraRig").transform, cam = GameObject.Find("Main Camera").transform;
		// A scroll this large overshoots, so the rig stops at its ceiling of 1000 with an 80
		// degree tilt. The opposite scroll stops it at its floor of 80 with a 50 degree tilt.
		Run("axis Mouse ScrollWheel -100", "wait 0.1");
		Assert.Equal(1000, rig.position.y, 1);
		Assert.Equal(80, cam.localEulerAngles.x, 1);
		Run("axis Mouse ScrollWheel 100", "wait 0.1");
		Assert.Equal(80, rig.position.y, 1);
		Assert.Equal(50, cam.localEulerAngles.x, 1);
	}

	[Fact]
	public void CameraPansByKeysBorderAndMiddleDragRotatesAndStaysInTheLevel()
	{
		StartGame();
		Transform rig = GameObject.Find("CameraRig").transform;
		Vector3 start = rig.position;
		Run("axis Horizontal 1", "wait 0.1", "axis Horizontal 0");
		Assert.True(rig.position.x > start.x);
		// Axis 100 for half a second overshoots the level, so z stops at its edge of 1000.
		Run("axis Vertical 100", "wait 0.5", "axis Vertical 0");
		Assert.Equal(1000, rig.position.z, 1);
		float x = rig.position.x;
		// The pointer at the left border pans toward smaller x. Moving it back inward stops the
		// pan before the next step.
		Run("mouse 0 384", "wait 0.1", "mouse 512 384");
		Assert.True(rig.position.x < x);
		float z = rig.position.z;
		// Dragging with the middle button upward moves the rig toward smaller z, against the
		// pointer.
		Run("down 2", "axis Mouse Y 1", "wait 0.1", "axis Mouse Y 0", "up 2");
		Assert.True(rig.position.z < z);
		Run("axis Rotation 5", "wait 0.1", "axis Rotation 0");
		// The rig must face 25 degrees of yaw after 0.1 s with the rotation axis at 5.
		Assert.Equal(25, rig.eulerAngles.y, 1);
	}

	[Fact]
	public void ClickSelectsAShipBoxSelectsThePlayersShipsAndEmptySpaceClears()
	{
		StartGame();
		string one = Run("click 761 414", "look");
		Assert.Equal(new[] { Ship("Hunter 1") }, Selected);
		Assert.Contains("Hunter 1/SelectionIndicator", one);
		Assert.Contains("UnitItem(Clone)/Button/Icon: image icon_hunter", one);
		Assert.Contains("UnitItem(Clone)/Button/Count: text \"x1\"", one);
		Assert.Contains("HealthBarPane/HealthBar(Clone)", one);
		// This box covers all five ships: Cruiser, both Hunters, Guard and Raider. Only the three
		// TEAM1 ships are kept, so the panel shows Hunters x2 and Cruiser x1.
		string box = Run("drag 600 300 1100 600", "look");
		Assert.Equal(3, Selected.Count);
		Assert.All(Selected, s => Assert.Equal(ShipController.TEAM.TEAM1, s.team_membership));
		Assert.Contains("Count: text \"x2\"", box);
		Assert.Contains("Count: text \"x1\"", box);
		// A left click on the ground clears the selection and its indicators.
		Assert.DoesNotContain("SelectionIndicator", Run("click 500 500", "look"));
		Assert.Empty(Selected);
	}

	[Fact]
	public void MoveOrderDrivesTheShipToTheGoalWithAMarkerThatRemovesItself()
	{
		StartGame(calm: true);
		ShipController hunter = Ship("Hunter 1");
		// The trailing 1 makes this a click with the other mouse button, which gives a move order
		// when the Hunter is selected.
		Assert.Contains("Markers/NavMarker(Clone)", Run("click 761 414", "click 500 500 1", "look"));
		Vector3 goal = hunter.target_position;
		Assert.Equal(0, goal.y);
		// The marker must be gone after 1.1 s while the ship is still under way.
		Assert.DoesNotContain("NavMarker(Clone)", Run("wait 1.1", "look"));
		Assert.True(hunter.current_speed > 0);
		Run("wait 15");
		Assert.True(Vector3.Distance(hunter.transform.position, goal) < 2);
		Assert.Equal(0, hunter.current_speed);
	}

	[Fact]
	public void FormationKeepsEachShipsOffsetAtTheSlowestShipsSpeed()
	{
		StartGame();
		// This smaller box reaches x 900, so it leaves out the Raider at 1067. The Guard is an
		// enemy and is dropped, which leaves the Cruiser and both Hunters.
		Run("drag 600 300 900 450", "click 500 500 1");
		Vector3 offset = Cruiser.target_position - Cruiser.transform.position;
		Assert.All(Selected, s => Assert.True(Vector3.Distance(s.target_position - s.transform.position, offset) < 0.01f));
		// All three must share one speed limit of 20, the slowest ship's. There is one marker per
		// ship.
		Assert.All(Selected, s => Assert.Equal(20, s.max_speed_temp));
		Assert.Equal(3, GameObject.Find("Markers").transform.childCount);
	}

	[Fact]
	public void AttackOrderFiresWhileEnergyLastsAndCeaseFireStopsIt()
	{
		StartGame(calm: true);
		ShipController guard = Ship("Guard");
		// Clicking the other button on an enemy gives an attack order and an attack marker instead
		// of a move.
		Assert.Contains("Markers/AttackMarker(Clone)", Run("click 640 354", "click 804 354 1", "look"));
		Run("wait 1");
		Assert.True(Cruiser.energy < 1000);
		Assert.Contains(Cruiser, guard.attackers);
		Assert.True(guard.shield < 1000 - 50);
		// 4.5 s is enough for the shots already flying to expire after CeaseFire.
		Run("press CeaseFire", "wait 4.5");
		Assert.Equal(0, GameObject.Find("Bullets").transform.childCount);
		// With only 5 energy, no weapon may fire in the next half second.
		Cruiser.energy = 5;
		Run("click 804 354 1", "wait 0.5");
		Assert.Equal(0, GameObject.Find("Bullets").transform.childCount);
	}

	[Fact]
	public void ProjectilesExpireAndAHomingOneDiesWithItsTarget()
	{
		StartGame(calm: true);
		// Each weapon timer is set to its reload delay, so all of them fire on their first tick.
		foreach (ShipComponent c in Cruiser.components) c.time = c.ship_ref.reload_delay;
		Run("click 640 354", "click 804 354 1", "wait 0.1");
		Object.Destroy(GameObject.Find("Guard"));
		// The missile, which homes, is gone 0.04 s after its target. The plasma shot flies on
		// until it ends somewhere between 1.54 and 2.04 s later.
		string flying = Run("wait 0.04", "look");
		Assert.DoesNotContain("Missile(Clone)", flying);
		Assert.Contains("PlasmaShot(Clone)", flying);
		Assert.Contains("PlasmaShot(Clone)", Run("wait 1.5", "look"));
		Assert.DoesNotContain("PlasmaShot(Clone)", Run("wait 0.5", "look"));
	}

	[Fact]
	public void ShieldsTakeDamageBeforeTheHullAndAKnockedOutShieldFadesOut()
	{
		StartGame();
		ShipController ship = Cruiser;
		// While the shield is up, hull damage is ignored. 300 shield damage takes the shield from
		// 1000 to 700, and health stays at 2000.
		ship.DoDamage(null, 100, 300, false);
		Assert.Equal(700, ship.shield);
		Assert.Equal(2000, ship.health);
		// 800 more shield damage takes the 700 left, so the shield is knocked out but the hull is
		// still untouched. The shield model must then fade out between 0.9 and 1.1 s later.
		ship.DoDamage(null, 100, 800, false);
		Assert.Equal(2000, ship.health);
		Assert.Contains("Cruiser(Clone)/Shield", Run("wait 0.9", "look"));
		Assert.DoesNotContain("Cruiser(Clone)/Shield", Run("wait 0.2", "look"));
		// With the shield down, the 100 hull damage lands: 2000 becomes 1900. Hunter 1 goes from
		// 300 to 200 on its first hit.
		ship.DoDamage(null, 100, 800, false);
		Assert.Equal(1900, ship.health);
		Ship("Hunter 1").DoDamage(null, 100, 800, false);
		Assert.Equal(200, Ship("Hunter 1").health);
	}

	[Fact]
	public void AShipAtZeroHealthExplodesAndLeavesTheSelectionAndDisplays()
	{
		StartGame();
		ShipController ship = Cruiser;
		Run("click 640 354");
		// The true argument lets 5000 hull damage destroy the Cruiser even with its shield at full
		// strength.
		ship.DoDamage(null, 5000, 0, true);
		string after = Run("wait 0.04", "look");
		Assert.False(ship);
		Assert.Empty(Selected);
		Assert.Contains("Explosion(Clone): mesh", after);
		Assert.DoesNotContain("UnitItem(Clone)", after);
		Assert.DoesNotContain("HealthBar(Clone)", after);
		// Removing the display of a ship that has none must not throw.
		GUIController.current.removeShipDisplayIfIsShipController(Ship("Guard"));
	}

	[Fact]
	public void EnergyRegeneratesEachSecondAndPaysForShieldsOnlyWhileAboveZero()
	{
		StartGame();
		ShipController ship = Cruiser;
		// The first wait lines the test up with the once-a-second energy tick.
		Run("wait 1");
		ship.energy = 500;
		ship.shield = 500;
		Run("wait 1");
		Assert.Equal(499, ship.energy);
		// Energy gains 4 a second, and recharging the shield by 5 costs 5, so 500 + 4 - 5 = 499.
		Assert.Equal(505, ship.shield);
		ship.shield = 0;
		Run("wait 1");
		// A shield at 0 does not recharge, so energy keeps the full gain: 499 + 4 = 503.
		Assert.Equal(503, ship.energy);
		Assert.Equal(0, ship.shield);
	}

	[Fact]
	public void UnitPanelOptionsSwitchSystemsPerTypeAndASwitchedOffTurretDoesNotFire()
	{
		StartGame(calm: true);
		// The option box turns red when switched off. It also turns off only this ship type's
		// plasma turrets.
		string options = Run("click 640 354", "press EnablePlasmaTurrets/Box", "look");
		Assert.Contains("EnablePlasmaTurrets/Box: image none (1.00, 0.00, 0.00, 1.00)", options);
		Assert.All(Cruiser.components.Where(c => c.type == ShipComponentDefinition.ComponentType.PLASMA_TURRET), c => Assert.False(c.enabledComp));
		Run("press EnableShieldRecharge/Box");
		Assert.False(Cruiser.shieldRegen);
		string firing = Run("click 804 354 1", "wait 0.3", "look");
		Assert.DoesNotContain("PlasmaShot(Clone)", firing);
		Assert.Contains("Missile(Clone)", firing);
		// Hunters get only the plasma option. The missile and shield-recharge options are absent
		// from their panel.
		string hunter = Run("click 761 414", "look");
		Assert.Contains("EnablePlasmaTurrets/Box", hunter);
		Assert.DoesNotContain("EnableMissles", hunter);
		Assert.DoesNotContain("EnableShieldRecharge", hunter);
	}

	[Fact]
	public void SelectAllOfOneTypeFromTheUnitPanel()
	{
		StartGame();
		Run("drag 600 300 900 450");
		Transform item = GUIController.current.unitPanel.Cast<Transform>().First(i => i.GetComponent<SelectionItem>().displayImage.sprite.name == "icon_hunter");
		// Clicking a panel item's Button keeps only the ships of that type. Here that means both
		// Hunters out of the three selected.
		EventSystem.current.Click(item.Find("Button").gameObject);
		Assert.Equal(2, Selected.Count);
		Assert.All(Selected, s => Assert.Equal(ShipTypeDefinition.Type.Hunter, s.ship_type));
	}

	[Fact]
	public void RestartingAKnockedOutShieldFadesItInAtAQuarter()
	{
		StartGame();
		ShipController ship = Cruiser;
		Run("click 640 354");
		ship.DoDamage(null, 0, 2000, false);
		// 2000 shield damage knocks the shield out, and the restart pane appears within 1.1 s.
		Assert.Contains("StatusPane/RestartPane", Run("wait 1.1", "look"));
		Assert.Contains("Cruiser(Clone)/Shield", Run("press RestartPane", "look"));
		Run("wait 1");
		// The restarted shield comes back at 250, a quarter of the Cruiser's starting 1000.
		// Restarting takes nearly all its energy.
		Assert.Equal(250, ship.shield);
		Assert.True(ship.energy < 10);
		Assert.DoesNotContain("RestartPane", Run("look"));
	}

	[Fact]
	public void EnemyAiHuntsWithinFollowRangeAndDefensiveShipsWait()
	{
		StartGame();
		Run("wait 5");
		Assert.Equal(AI.State.HUNT, GameObject.Find("Raider").GetComponent<AI>().AIState);
		// After 5 s the Raider has left its spawn point at (220, 0, 100) to chase something.
		Assert.NotEqual(new Vector3(220, 0, 100), Ship("Raider").target_position);
		Assert.Equal(AI.State.IDLE, GameObject.Find("Guard").GetComponent<AI>().AIState);
	}

	[Fact]
	public void AiAttacksInRangeReturnsToSpawnAndStrikesBackWhenAttacked()
	{
		StartGame();
		AI raider = GameObject.Find("Raider").GetComponent<AI>(), guard = GameObject.Find("Guard").GetComponent<AI>();
		// Each call of AIUpdateTick runs one step of the state machine, so each position change is
		// judged at once.
		raider.transform.position = new Vector3(60, 0, 80);
		raider.AIUpdateTick();
		Assert.Equal(AI.State.ATTACK, raider.AIState);
		// This far away, the Raider gives up and heads back to its spawn point.
		raider.transform.position = new Vector3(900, 0, 900);
		raider.AIUpdateTick();
		Assert.Equal(AI.State.BACK_TO_SPAWN, raider.AIState);
		Assert.Equal(new Vector3(220, 0, 100), Ship("Raider").target_position);
		guard.AIUpdateTick();
		Assert.Equal(AI.State.IDLE, guard.AIState);
		// Taking damage from a ship moves the state to ATTACKED at once, with no tick. The next
		// tick turns that into HUNT.
		Ship("Guard").DoDamage(Cruiser, 0, 10, false);
		Assert.Equal(AI.State.ATTACKED, guard.AIState);
		guard.AIUpdateTick();
		Assert.Equal(AI.State.HUNT, guard.AIState);
		// The Cruiser sits at the origin, so 40 units away is close enough to attack.
		guard.transform.position = new Vector3(40, 0, 0);
		guard.AIUpdateTick();
		Assert.Equal(AI.State.ATTACK, guard.AIState);
	}

	[Fact]
	public void HoveringAShipChangesTheCursorAndShowsItsSystemsUntilThePointerLeaves()
	{
		StartGame();
		string own = Run("mouse 640 354", "look");
		Assert.Contains("cursor cursor_hover", own);
		// n occurrences split the string into n + 1 pieces, hence the - 1. Three system icons must
		// show for the Cruiser.
		Assert.Equal(3, own.Split("SystemIcon(Clone): image icon_").Length - 1);
		Assert.Contains("HealthBar(Clone)", own);
		string left = Run("mouse 500 500", "look");
		Assert.Contains("cursor cursor_default", left);
		Assert.DoesNotContain("SystemIcon", left);
		Assert.DoesNotContain("HealthBar(Clone)", left);
		// An enemy under the pointer shows the attack cursor. A Hunter shows no system icons.
		Assert.Contains("cursor cursor_attack", Run("mouse 804 354", "look"));
		Assert.DoesNotContain("SystemIcon", Run("mouse 761 414", "look"));
	}

	[Fact]
	public void TooltipsShowOnHoverAndHideOnLeaving()
	{
		StartGame();
		Assert.Contains("ToolTipPanel/Text: text \"Stop the selection's attacks\"", Run("hover CeaseFire", "look"));
		// A bare hover leaves the button the pointer was on.
		Assert.DoesNotContain("ToolTipPanel", Run("hover", "look"));
	}

	[Fact]
	public void PanelToggleHidesAndShowsTheUnitPanel()
	{
		StartGame();
		Run("click 640 354");
		string hidden = Run("press PanelToggle", "look");
		// While hidden, the toggle's label reads "<" and the unit panel is gone.
		Assert.Contains("PanelToggle/Text: text \"<\"", hidden);
		Assert.DoesNotContain("UnitPanel", hidden);
		Assert.Contains("UnitPanel", Run("press PanelToggle", "look"));
	}

	[Fact]
	public void EscapeOpensThePauseMenuWhichLeadsBackToTheMainMenu()
	{
		StartGame();
		Assert.Contains("PauseMenu/Title: text \"Paused\"", Run("key Escape", "look"));
		Assert.DoesNotContain("PauseMenu", Run("key Escape", "look"));
		// A second Escape closes the menu, and a third opens it again before MainMenu is pressed.
		Assert.Contains("scene main_menu", Run("key Escape", "press PauseMenu/MainMenu", "look"));
		// Only one SaveGame may survive the trip back to the menu.
		Assert.Single(Object.FindObjectsOfType<SaveGame>());
	}

	[Fact]
	public void CheatWordsSpeedUpTheSelectionAndBringACruiserButAWrongKeyBreaksThem()
	{
		StartGame();
		// The mistyped letter spoils the phrase, so the speed stays at 40. Only the correct phrase
		// raises it to 50.
		Run("click 761 414", "type GOTTX GO FAST");
		Assert.Equal(40, Ship("Hunter 1").max_speed);
		Run("type GOTTA GO FAST");
		Assert.Equal(50, Ship("Hunter 1").max_speed);
		// This phrase adds a second TEAM1 Cruiser of the Enterprise type.
		Run("type I HAVE THE POWER", "wait 0.04");
		ShipController[] cruisers = Object.FindObjectsOfType<ShipController>().Where(s => s.ship_type == ShipTypeDefinition.Type.USS_Enterprise).ToArray();
		Assert.Equal(2, cruisers.Length);
		Assert.All(cruisers, c => Assert.Equal(ShipController.TEAM.TEAM1, c.team_membership));
	}

	[Fact]
	public void LaserTurretsDrainTheShieldsOfShipsTheyHitButNotTheirOwn()
	{
		StartGame(calm: true);
		Run("wait 1");
		// One second of laser fire must cost the Guard over 40 shield. The Cruiser's own shield
		// stays at its full 1000.
		Assert.True(Ship("Guard").shield < 1000 - 40);
		Assert.Equal(1000, Cruiser.shield);
	}
}
