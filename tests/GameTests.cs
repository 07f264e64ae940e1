using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the example's scene, with input given through the engine stand-in.
/// </summary>
public class GameTests {
	static readonly Vector3 OnBarrel = new Vector3(644, 432, 0);
	static readonly Vector3 OnEnemy = new Vector3(512, 475, 0);

	/// <summary>
	/// xUnit builds a new instance for each fact, so every fact starts from a freshly built scene.
	/// </summary>
	public GameTests() {
		Example.Build();
	}

	static GameObject Find(string name) {
		return GameObject.Find(name);
	}

	/// <summary>
	/// The facts assert that Find gives null for a missing name, so in that case Get throws instead
	/// of returning null.
	/// </summary>
	static T Get<T>(string name) where T : class {
		return Find(name).GetComponent<T>();
	}

	/// <summary>
	/// Runs 60 frames per second, rounded to whole frames: Wait(2.9f) is 174 frames and Wait(0.55f)
	/// is 33.
	/// </summary>
	static void Wait(float seconds) {
		Example.Play(Mathf.RoundToInt(seconds * 60));
	}

	static void Press(KeyCode key) {
		Input.PressKey(key);
		Example.Play(1);
	}

	/// <summary>
	/// The button is down for exactly one frame; the release only takes effect on the next Play.
	/// </summary>
	static void Click() {
		Input.SetMouseButton(0, true);
		Example.Play(1);
		Input.SetMouseButton(0, false);
	}

	/// <summary>
	/// The finally restores the real console even if the action throws, so later output is not
	/// written into a dropped writer.
	/// </summary>
	static string Logged(Action action) {
		var log = new StringWriter();
		var console = Console.Out;
		Console.SetOut(log);
		try {
			action();
		} finally {
			Console.SetOut(console);
		}
		return log.ToString();
	}

	/// <summary>
	/// Compares the straight-line distance, so the tolerance bounds all three axes together.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) {
		Assert.True((expected - actual).magnitude < tolerance, expected + " expected, " + actual + " found");
	}

	/// <summary>
	/// Flattens the way to the horizontal and compares unit vectors, so only yaw is checked; a
	/// point straight above or below gives a zero length and fails.
	/// </summary>
	static void Faces(Transform transform, Vector3 point) {
		var way = point - transform.position;
		way.y = 0;
		Near(way / way.magnitude, transform.rotation * new Vector3(0, 0, 1), 0.02f);
	}

	// 1. Spell list
	[Fact]
	public void SpellListFillsTheFourKeys() {
		// Each entry reads Element, Type and hasAimer for the Q, W, E and R keys in that order.
		var cast = Get<SpellCast>("Guy");
		Assert.Equal(new[] { "Fire Cone True", "Lightning Strike True", "Water Nova False", "Fire Ball True" },
			new[] { cast.Q_Spell, cast.W_Spell, cast.E_Spell, cast.R_Spell }.Select(s => s.Element + " " + s.Type + " " + s.hasAimer));
	}

	[Fact]
	public void SpellListSkipsCommentLinesAndUnknownGems() {
		// Builds with a temporary Spell.txt as the current directory and restores the directory in
		// the finally. The asserts require "Type=Strike // Cone" to leave Q with no type while
		// Element=Water still applies, and GemID=999 with its Nova to fill no key. GemID=102's
		// Ball must then land on W and leave E without a type.
		var folder = Directory.CreateTempSubdirectory().FullName;
		File.WriteAllLines(Path.Combine(folder, "Spell.txt"), new[] { "GemID=101", "Type=Strike // Cone", "Element=Water", "GemID=999", "Type=Nova", "GemID=102", "Type=Ball" });
		var here = Directory.GetCurrentDirectory();
		Directory.SetCurrentDirectory(folder);
		try {
			Example.Build();
		} finally {
			Directory.SetCurrentDirectory(here);
		}
		var cast = Get<SpellCast>("Guy");
		Assert.Equal("Water", cast.Q_Spell.Element);
		Assert.Null(cast.Q_Spell.Type);
		Assert.Equal("Ball", cast.W_Spell.Type);
		Assert.Null(cast.E_Spell.Type);
	}

	// 2. Casting
	[Fact]
	public void KeyShowsTheAimerAndLeftClickCasts() {
		var cast = Get<SpellCast>("Guy");
		Input.mousePosition = OnEnemy;
		Press(KeyCode.Q);
		Assert.True(cast.Cone_Aimer.activeSelf);
		Click();
		Assert.False(cast.Cone_Aimer.activeSelf);
		// A cone spell object is spawned as a child of Guy, not at the scene root.
		Assert.Equal("Cone", Find("Guy").transform.FindChild("Spell Object(Clone)").GetComponent<SpellObjectScript>().thisSpell.Type);
	}

	[Fact]
	public void StrikeLandsUnderTheStrikeAimer() {
		Input.mousePosition = OnBarrel;
		Press(KeyCode.W);
		var aimer = Get<SpellCast>("Guy").Strike_Aimer.transform.position;
		Click();
		// The strike takes the aimer's x and z but is placed at height 2.
		Near(new Vector3(aimer.x, 2, aimer.z), Find("Spell Object(Clone)").transform.position);
	}

	[Fact]
	public void NovaCastsAtOnceAndRightClickHidesTheAimers() {
		var cast = Get<SpellCast>("Guy");
		// E casts on the key press alone; the nova lands at (0, 2, 0).
		Press(KeyCode.E);
		Near(new Vector3(0, 2, 0), Find("Spell Object(Clone)").transform.position);
		Press(KeyCode.W);
		Assert.True(cast.Strike_Aimer.activeSelf);
		Input.SetMouseButton(1, true);
		Example.Play(1);
		Assert.False(cast.Strike_Aimer.activeSelf);
		Input.SetMouseButton(1, false);
		// The right click dropped the W aim, so this left click must cast nothing and the nova
		// stays the only spell object.
		Click();
		Assert.Single(Engine.objects, o => o.name == "Spell Object(Clone)");
	}

	// 3. Aiming
	[Fact]
	public void AimersFollowTheMouseOverTheGround() {
		Input.mousePosition = OnBarrel;
		Example.Play(1);
		var aimer = Get<AimerScript>("Main Camera");
		Assert.Equal("Ground", aimer.hit2.collider.name);
		// The strike aimer floats one unit above the ground hit. The cone aimer turns only around
		// y, so its pitch is 0 to two decimal places. The ball aimer points at the hit in full 3D.
		Near(aimer.hit2.point + Vector3.up, aimer.Strike_Aimer.transform.position);
		Faces(aimer.Cone_Aimer.transform, aimer.hit2.point);
		Assert.Equal(0, aimer.Cone_Aimer.transform.rotation.eulerAngles.x, 2);
		var ball = aimer.Ball_Aimer.transform;
		var way = aimer.hit2.point - ball.position;
		Near(way / way.magnitude, ball.rotation * new Vector3(0, 0, 1));
	}

	// 4. Spell object
	[Fact]
	public void NovaShowsItsElementAndEndsAfterThreeSeconds() {
		Press(KeyCode.E);
		Example.Play(1);
		var aoe = Find("Spell Object(Clone)").transform.FindChild("AOE");
		Assert.True(aoe.gameObject.activeSelf);
		Assert.Equal("Water_Tex", aoe.renderer.material.mainTexture.name);
		// Counting the press and the extra frame, this is 176 frames, about 2.93 s, so the nova is
		// still there. The next 12 frames take it to about 3.13 s, and by then it is gone.
		Wait(2.9f);
		Assert.NotNull(Find("Spell Object(Clone)"));
		Wait(0.2f);
		Assert.Null(Find("Spell Object(Clone)"));
	}

	[Fact]
	public void ConeFollowsTheAimAndFadesTwoSecondsAfterRelease() {
		Input.mousePosition = OnEnemy;
		Press(KeyCode.Q);
		Input.SetMouseButton(0, true);
		// The button stays held; the object must keep turning after the mouse moves, and it fades
		// 1.9 to 2.1 s after the release.
		Wait(0.5f);
		var spell = Find("Guy").transform.FindChild("Spell Object(Clone)");
		Input.mousePosition = OnBarrel;
		Example.Play(2);
		Faces(spell, Get<AimerScript>("Main Camera").hit2.point);
		Input.SetMouseButton(0, false);
		Wait(1.9f);
		Assert.False(spell.FindChild("Cone").GetComponent<ParticleEmitter>().emit);
		Assert.NotNull(Find("Spell Object(Clone)"));
		Wait(0.2f);
		Assert.Null(Find("Spell Object(Clone)"));
	}

	// 5. Enemy health
	[Fact]
	public void ConeHitsTheEnemyForSpellDamageHalfASecondApart() {
		var enemy = Get<EnemyStats>("Enemy");
		Input.mousePosition = OnEnemy;
		Press(KeyCode.Q);
		Input.SetMouseButton(0, true);
		var log = Logged(() => Wait(1));
		// Each hit logs its damage on a line of its own; CRITICAL lines and blank lines are
		// dropped. Holding for 60 frames must give exactly two hits, and the enemy must end at
		// 10000 minus their sum to one decimal place.
		var hits = log.Split('\n').Where(line => line.Trim() != "" && line.Trim() != "CRITICAL").Select(float.Parse).ToList();
		Assert.Equal(2, hits.Count);
		Assert.All(hits, hit => Assert.InRange(hit, 3101, 6820));
		Assert.Equal(10000 - hits.Sum(), enemy.healthCurrent, 1);
	}

	[Fact]
	public void EnemyRegeneratesAfterThreeSecondsAndDiesAtZero() {
		var enemy = Get<EnemyStats>("Enemy");
		enemy.healthCurrent = 100;
		// 174 frames, under 3 s, leave health untouched; 186 frames add 2000 in one step. A
		// rebuilt enemy at zero health is gone after one frame.
		Wait(2.9f);
		Assert.Equal(100, enemy.healthCurrent);
		Wait(0.2f);
		Assert.Equal(2100, enemy.healthCurrent);
		Example.Build();
		Get<EnemyStats>("Enemy").healthCurrent = 0;
		Example.Play(1);
		Assert.Null(Find("Enemy"));
	}

	// 6. Player stats
	[Fact]
	public void PlayerStatsDeriveFromAttributesAndRegenerate() {
		var stats = Get<PlayerStats>("Guy");
		// currentHealth is private, so reflection reads it. GetValue returns a boxed float, so the
		// expected values are float literals; a boxed int would never equal it.
		var currentHealth = typeof(PlayerStats).GetField("currentHealth", BindingFlags.Instance | BindingFlags.NonPublic);
		stats.Intellect = 60;
		Example.Play(1);
		Assert.Equal(1600, stats.playerMana);
		Assert.Equal(1500, stats.playerHealth);
		Assert.Equal(140f, currentHealth.GetValue(stats));
		Wait(1);
		Assert.Equal(1500f, currentHealth.GetValue(stats));
	}

	[Fact]
	public void SpellDamageMultipliesByTypeElementAndCriticalHits() {
		var stats = Get<PlayerStats>("Guy");
		var rolls = new Dictionary<string, List<float>>();
		// Logged swallows the CRITICAL lines. Two hundred rolls per pair must include at least one
		// critical: the Strike Fire maximum bounds are exactly twice its minimum bounds, which
		// fits a critical doubling the roll. Ball Fire's maximum must stay at or below 1.
		Logged(() => {
			foreach(var spell in new[] { "Strike Fire", "Cone Water", "Nova Lightning", "Cone Earth", "Ball Fire" })
				rolls[spell] = Enumerable.Range(0, 200).Select(i => stats.SpellDamage(100, spell.Split(' ')[0], spell.Split(' ')[1])).ToList();
		});
		Assert.InRange(rolls["Strike Fire"].Min(), 6201, 6820);
		Assert.InRange(rolls["Strike Fire"].Max(), 12401, 13640);
		Assert.InRange(rolls["Cone Water"].Min(), 3101, 3410);
		Assert.InRange(rolls["Nova Lightning"].Min(), 1551, 1705);
		Assert.InRange(rolls["Cone Earth"].Min(), 2601, 2860);
		Assert.InRange(rolls["Ball Fire"].Max(), 0, 1);
	}

	// 7. Player movement
	[Fact]
	public void GuyWalksToItsTargetAndTurnsToFaceItsWay() {
		var guy = Find("Guy").transform;
		Get<Movement>("Guy").targetPosition = new Vector3(10, 1, 0);
		Wait(0.5f);
		// About halfway after 0.5 s, so the walk covers roughly 10 units a second. Facing +x puts
		// the yaw between 80 and 90. Unity's eulerAngles run from 0 to 360, so a target slightly
		// left of straight ahead reads 354 to 360, not a negative angle.
		Near(new Vector3(5, 1, 0), guy.position, 0.2f);
		Wait(1);
		Near(new Vector3(10, 1, 0), guy.position);
		Assert.InRange(guy.rotation.eulerAngles.y, 80, 90);
		Example.Build();
		Get<Movement>("Guy").targetPosition = new Vector3(-1, 1, 10);
		Example.Play(1);
		Assert.InRange(Find("Guy").transform.rotation.eulerAngles.y, 354, 360);
	}

	// 8. Enemy movement
	[Fact]
	public void EnemyWalksToOneUnitAboveItsTarget() {
		var enemy = Find("Enemy").transform;
		Get<EnemyMovement>("Enemy").targetPosition = new Vector3(0.5f, 1, 4);
		Wait(1);
		// The enemy stops one unit above its target's y: 1 becomes 2.
		Near(new Vector3(0.5f, 2, 4), enemy.position);
		Assert.InRange(enemy.rotation.eulerAngles.y, 100, 180);
		Example.Build();
		Get<EnemyMovement>("Enemy").targetPosition = new Vector3(-1, 1, 18);
		Example.Play(1);
		Assert.InRange(Find("Enemy").transform.rotation.eulerAngles.y, 354, 360);
	}

	// 9. Camera follow
	[Fact]
	public void CameraStaysBehindAndAboveThePlayer() {
		Get<Movement>("Guy").targetPosition = new Vector3(4, 1, 4);
		Wait(3);
		// A target of (4, 1, 4) puts the camera at (4, 36, -21), an offset of 35 up and 25 back.
		Near(new Vector3(4, 36, -21), Find("Main Camera").transform.position, 0.05f);
	}

	static BuildNavMesh ScannedGrid() {
		BuildNavMesh.instance.Scan();
		return BuildNavMesh.instance;
	}

	/// <summary>
	/// Maps the world x and z, at height 0, to the cell that holds them.
	/// </summary>
	static BuildNavMesh.GridCell Cell(float x, float z) {
		var grid = BuildNavMesh.instance;
		return grid.GetCell(grid.GetGridPosition(new Vector3(x, 0, z)));
	}

	// 10. Grid scan
	[Fact]
	public void ScanMarksWalkableDifficultAndBlockedCells() {
		ScannedGrid();
		// Cell (5, -15) is plain walkable, (10, -10) walkable but difficult, and (-12, 6) and
		// (-14.5, 6) blocked. The blocked area ends between -14.5 and -16.5 on x.
		Assert.True(Cell(5, -15).walkable);
		Assert.False(Cell(5, -15).difficult);
		Assert.True(Cell(10, -10).walkable && Cell(10, -10).difficult);
		Assert.False(Cell(-12, 6).walkable);
		Assert.False(Cell(-14.5f, 6).walkable);
		Assert.True(Cell(-16.5f, 6).walkable);
	}

	// 11. Path finding
	[Fact]
	public void SeekPathHandsOnAPathFromStartToTarget() {
		List<Vector3> path = null;
		ScannedGrid().SeekPath(new Vector3(-15, 0, -15), new Vector3(-5, 0, -15), found => path = found.ToList());
		Near(new Vector3(-15, 0, -15), path.First());
		Near(new Vector3(-5, 0, -15), path.Last());
		// Consecutive points may differ by at most 2 on x and on z, so the path must step through
		// neighbouring cells.
		Assert.All(path.Zip(path.Skip(1), (a, b) => b - a), step => Assert.True(Math.Abs(step.x) <= 2 && Math.Abs(step.z) <= 2));
	}

	[Fact]
	public void SeekPathGoesRoundDifficultCellsAndMovesAnUnwalkableTarget() {
		var grid = ScannedGrid();
		List<Vector3> path = null;
		grid.SeekPath(new Vector3(10, 0, -17), new Vector3(10, 0, -3), found => path = found.ToList());
		Near(new Vector3(10, 0, -3), path.Last());
		Assert.DoesNotContain(path, point => grid.GetCell(grid.GetGridPosition(point)).difficult);
		grid.SeekPath(new Vector3(-15, 0, -15), new Vector3(-12, 0, 6), found => path = found.ToList());
		// The target (-12, 0, 6) is blocked, so the path ends at (-16, 0, 6), the walkable cell
		// just past the blocked edge.
		Near(new Vector3(-16, 0, 6), path.Last());
	}

	// 12. Grid editing
	[Fact]
	public void ChangeNodeFlipsTheSevenBySevenCellsAroundAPoint() {
		var grid = ScannedGrid();
		grid.ChangeNode(new Vector3(-10, 0, -10));
		// Cells 3 away from (-10, -10) flip and cells 4 away do not, giving 7 by 7. A second call
		// flips them back.
		Assert.False(Cell(-13, -13).walkable || Cell(-7, -7).walkable);
		Assert.True(Cell(-14, -10).walkable);
		grid.ChangeNode(new Vector3(-10, 0, -10));
		Assert.True(Cell(-13, -13).walkable && Cell(-7, -7).walkable);
	}

	// 13. Grid view
	[Fact]
	public void GridViewDrawsEachCellInItsColour() {
		ScannedGrid();
		// Gizmos.drawn is static and only ever grows, so it is cleared before drawing.
		Gizmos.drawn.Clear();
		Find("Grid").SendMessage("OnDrawGizmosSelected");
		// 1600 cubes, 40 by 40, one per cell. Each cube is centred on half units, so (10.5, -9.5)
		// is the cell at (10, -10): yellow for difficult, blue for plain walkable, red for
		// blocked.
		Assert.Equal(1600, Gizmos.drawn.Count);
		Func<float, float, Color> colour = (x, z) => Gizmos.drawn.Single(cube => cube.Item1.x == x && cube.Item1.z == z).Item3;
		Assert.Equal(Color.yellow, colour(10.5f, -9.5f));
		Assert.Equal(Color.blue, colour(5.5f, -14.5f));
		Assert.Equal(Color.red, colour(-11.5f, 6.5f));
	}

	// 14. Debug console
	[Fact]
	public void ConsoleEchoesTypedLinesAndAnswersHelp() {
		Press(KeyCode.BackQuote);
		// GUI.drawn holds only the latest frame's calls, so each check sees the state after the
		// last Play. Return must echo the line after ">>" and put the help reply below it.
		Input.inputString = "help";
		Example.Play(1);
		Press(KeyCode.Return);
		Example.Play(1);
		Assert.Contains(GUI.drawn, drawn => drawn.Item2.EndsWith("\n>>help\nPress Alt + F4 to show the instructions menu!"));
		Press(KeyCode.Escape);
		Example.Play(1);
		// The console box is drawn at x 10; none at x 10 means the console is closed.
		Assert.DoesNotContain(GUI.drawn, drawn => drawn.Item1.x == 10);
	}

	[Fact]
	public void ConsoleClosesOnExit() {
		Press(KeyCode.BackQuote);
		Assert.Contains(GUI.drawn, drawn => drawn.Item1.x == 10);
		Input.inputString = "exit";
		Example.Play(1);
		Press(KeyCode.Return);
		Example.Play(1);
		Assert.DoesNotContain(GUI.drawn, drawn => drawn.Item1.x == 10);
	}

	// 15. Healing shrine
	[Fact]
	public void ShrineBringsHealingAfterItsDelayOncePerEntry() {
		Get<Movement>("Guy").targetPosition = new Vector3(0, 0.5f, -10);
		// The healing appears between 1.5 and 2 s after the walk starts, and only once while Guy
		// stays inside.
		Wait(1.5f);
		Assert.Null(Find("Healing(Clone)"));
		Wait(0.5f);
		Assert.NotNull(Find("Healing(Clone)"));
		Wait(1.5f);
		Assert.Single(Engine.objects, o => o.name == "Healing(Clone)");
	}

	[Fact]
	public void ShrineIgnoresEntriesDuringItsDelay() {
		var shrine = Find("Healing Shrine");
		var guy = Get<Collider>("Guy");
		shrine.SendMessage("OnTriggerEnter", guy);
		Wait(0.5f);
		// Healing 1.05 s after the first entry shows the delay still counts from that entry; the
		// second entry during the delay starts no new one.
		shrine.SendMessage("OnTriggerEnter", guy);
		Wait(0.55f);
		Assert.NotNull(Find("Healing(Clone)"));
	}

	// 16. Potions
	[Fact]
	public void KeyOneDrinksAHealthPotion() {
		Press(KeyCode.Alpha1);
		// Pressing 1 once leaves none, and the pick-up fact reaches 2, so Guy starts with one
		// health potion.
		Assert.Equal(0, Get<Inventory>("Guy").numHealthPotions);
		Assert.NotNull(Find("Guy").transform.FindChild("Health Drink(Clone)"));
	}

	[Fact]
	public void DrinkingWithNoneLeftLogsAndSpawnsNothing() {
		Get<Inventory>("Guy").numManaPotions = 0;
		Assert.Contains("No more mana potions left!", Logged(() => Press(KeyCode.Alpha2)));
		Assert.Null(Find("Mana Drink(Clone)"));
	}

	// 17. Pick-up
	[Fact]
	public void WalkingOntoAPotionPicksItUp() {
		Get<Movement>("Guy").targetPosition = new Vector3(-6, 0.5f, -4);
		Wait(1);
		// The pick-up also removes the potion's tooltip from the frame's GUI record.
		Assert.Equal(2, Get<Inventory>("Guy").numHealthPotions);
		Assert.Null(Find("Health Potion"));
		Assert.DoesNotContain(GUI.drawn, drawn => drawn.Item2 == "Health Potion");
	}

	[Fact]
	public void PotionAtTheMaximumStays() {
		// Three mana potions is the cap here, so the potion must stay in the scene.
		Get<Inventory>("Guy").numManaPotions = 3;
		Get<Movement>("Guy").targetPosition = new Vector3(5, 0.5f, -6);
		Wait(1.5f);
		Assert.Equal(3, Get<Inventory>("Guy").numManaPotions);
		Assert.NotNull(Find("Mana Potion"));
	}

	// 18. Tooltips
	[Fact]
	public void TooltipIsDrawnAboveItsLoot() {
		var point = Camera.main.WorldToScreenPoint(new Vector3(-6, 2, -4));
		var box = GUI.drawn.Single(drawn => drawn.Item2 == "Health Potion").Item1;
		// Screen points count y from the bottom and GUI rectangles from the top, hence the flip.
		// The box is 100 wide and centred on the point.
		Assert.Equal(new Rect(point.x - 50, Screen.height - point.y, 100, 24), box);
	}

	// 19. Timed lights
	[Fact]
	public void TimedLightFadesInThenFadesOutBeforeItIsDestroyed() {
		Press(KeyCode.Alpha1);
		var light = Find("Health Drink(Clone)").light;
		Wait(0.5f);
		// One frame for the press plus 30 gives about 1 to one decimal place. The light reaches 2
		// at 1.5 s, is back to about 1 at 2.5 s and is destroyed by 3.1 s.
		Assert.Equal(1, light.intensity, 1);
		Wait(1);
		Assert.Equal(2, light.intensity);
		Wait(1);
		Assert.Equal(1, light.intensity, 1);
		Assert.NotNull(Find("Health Drink(Clone)"));
		Wait(0.6f);
		Assert.Null(Find("Health Drink(Clone)"));
	}

	[Fact]
	public void TimedLightWithoutFadeOutGoesAtItsTime() {
		// The change is made on the prefab, so the clone spawned by the next press has no
		// fade-out: it holds 2 for 1.95 s and is gone by 2.05 s.
		Get<Inventory>("Guy").healthDrinkPrefab.GetComponent<LightDestroyTimed>().fadeOut = false;
		Press(KeyCode.Alpha1);
		Wait(1.95f);
		Assert.Equal(2, Find("Health Drink(Clone)").light.intensity);
		Wait(0.1f);
		Assert.Null(Find("Health Drink(Clone)"));
	}

	// 20. Fire light
	[Fact]
	public void FireLightWaitsRampsUpFlickersAndRampsDown() {
		var fire = Get<FireLight>("Point Light");
		var light = Get<Light>("Point Light");
		fire.isOnFire = fire.isAdjusting = true;
		// The light stays at 0 for the first 0.4 s and is near 1 at 1 s. Over 300 frames of
		// flicker, 0.5 must be reached exactly as the minimum and 2 as the maximum. With isOnFire
		// off it falls back to 0 within 2 s, and isAdjusting clears when it is done.
		Wait(0.4f);
		Assert.Equal(0, light.intensity);
		Wait(0.6f);
		Assert.Equal(1, light.intensity, 1);
		var seen = new List<float>();
		for(var i = 0; i < 300; i++) {
			Example.Play(1);
			seen.Add(light.intensity);
		}
		Assert.Equal(0.5f, seen.Min());
		Assert.Equal(2, seen.Max());
		fire.isOnFire = false;
		fire.isAdjusting = true;
		Wait(2);
		Assert.Equal(0, light.intensity);
		Assert.False(fire.isAdjusting);
	}

	// 21. Burning barrel
	[Fact]
	public void LightningStrikeWrecksTheBarrel() {
		Input.mousePosition = OnBarrel;
		Press(KeyCode.W);
		Click();
		// The extra frame is needed before the barrel's damaged object shows and its normal object
		// hides.
		Example.Play(1);
		var barrel = Get<SetOnFire>("Barrel");
		Assert.True(barrel.DamagedObject.activeSelf);
		Assert.False(barrel.NormalObject.activeSelf);
	}

	[Fact]
	public void FireLightsTheBarrelAndWaterPutsItOut() {
		var core = Get<ParticleEmitter>("InnerCore");
		var light = Get<FireLight>("Point Light");
		Input.mousePosition = OnBarrel;
		Press(KeyCode.Q);
		Input.SetMouseButton(0, true);
		Wait(0.2f);
		Input.SetMouseButton(0, false);
		Assert.True(core.emit && light.isOnFire && light.isAdjusting);
		// Guy moves to (5, 1, 3) before the water nova is cast there, and that nova must put the
		// fire out.
		Get<Movement>("Guy").targetPosition = new Vector3(5, 1, 3);
		Wait(1);
		Press(KeyCode.E);
		Example.Play(1);
		Assert.False(core.emit || light.isOnFire);
	}

	[Fact]
	public void AfterLightningFireLeavesTheBarrelAsItIs() {
		Input.mousePosition = OnBarrel;
		Press(KeyCode.W);
		Click();
		// A barrel wrecked by lightning stays unlit when a fire cone is held on it later.
		Wait(3.5f);
		Press(KeyCode.Q);
		Input.SetMouseButton(0, true);
		Wait(0.5f);
		Assert.False(Get<ParticleEmitter>("InnerCore").emit || Get<FireLight>("Point Light").isOnFire);
	}

	// 22. Image effects
	[Fact]
	public void ImageEffectsPassTheFrameThroughTheirMaterials() {
		var material = typeof(ImageEffectBase).GetProperty("material", BindingFlags.Instance | BindingFlags.NonPublic);
		var camera = Find("Main Camera");
		var materials = camera.GetComponents<ImageEffectBase>().Select(effect => (Material)material.GetValue(effect)).ToList();
		Assert.Equal(new[] { "Frame", "Frame1", "Frame2" }, materials.Select(m => m.mainTexture.name));
		camera.GetComponent<TwirlEffect>().angle = 90;
		Example.Play(1);
		// Changing TwirlEffect's angle to 90 shows up in the second material after one frame; the
		// third keeps its own 50 and radius.
		Assert.Contains("_Angle=90, _CenterRadius=(0.5, 0.5, 0.3, 0.3)", materials[1].ToString());
		Assert.Contains("_Angle=50, _CenterRadius=(0.5, 0.5, 0.4, 0.4)", materials[2].ToString());
	}
}
