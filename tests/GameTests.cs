// Each test loads the example's scene and feeds it command lines, as the program does, then reads what was printed.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game through Program.Play with a script of command lines and checks the text it prints.
/// Play joins the commands with newlines, sends them through a StringReader and captures everything
/// written to Console in a StringWriter. Last, Hud and Shown then pick the latest matching line and
/// parse numbers out of it, so a later print always overrides an earlier one. The assembly
/// attribute turns off parallel tests because Console.SetOut swaps a single process-wide writer,
/// and two tests writing at once would mix their output.
/// </summary>
public class GameTests
{
	/// <summary>
	/// The returned text includes error lines such as "error: no object Crate1", which several
	/// tests use to prove that an object was taken away.
	/// </summary>
	static string Play(params string[] commands)
	{
		var output = new StringWriter();
		Console.SetOut(output);
		// Joining with '\n' puts each string on its own line, so a string that already holds a
		// '\n', like the drag constant below, counts as several commands.
		Program.Play(new StringReader(string.Join('\n', commands)));
		return output.ToString();
	}

	/// <summary>
	/// Last throws InvalidOperationException when no line starts with start, which makes the test
	/// fail instead of reading a missing value.
	/// </summary>
	static string Last(string output, string start) => output.Split('\n').Last(line => line.StartsWith(start));

	// The last value printed after a HUD label such as "Alt=".
	static float Hud(string output, string label) => float.Parse(Regex.Match(Last(output, label), label + @"([-\d.E]+)").Groups[1].Value);

	// The x, y, z that the last `show` of an object printed for a key such as "pos".
	static float[] Shown(string output, string name, string key) =>
		Regex.Match(Last(output, name + " pos="), key + @"=\(([-\d.]+), ([-\d.]+), ([-\d.]+)\)").Groups.Values.Skip(1).Select(g => float.Parse(g.Value)).ToArray();

	[Fact]
	public void Start_shows_the_HUD_logs_the_controls_and_makes_the_ground_indicator()
	{
		// One frame is enough for Start to run on every script, because the host calls Start just
		// before a script's first message.
		var output = Play("run 1", "show GroundIndicator(Clone)");
		Assert.Contains("Engines Power: False | Hovering: False", output);
		Assert.Contains("Need to make 2 more Cargo drops", output);
		Assert.Contains("mRotor:True, vel=", output);
		Assert.Contains("Pitch:0 | Yaw:0 | Roll:0", output);
		Assert.Contains("t=0, p=0, y=0, r=0", output);
		Assert.Contains("GroundIndicator(Clone) pos=", output);
	}

	[Fact]
	public void Throttle_starts_the_engine_lifts_and_shuts_down_and_P_toggles_the_engine()
	{
		// The throttle climbs 100 per frame. One frame at Throttle=1 gives Prop=100, and 120 more
		// frames give 100 + 120 × 100 = 12100.
		var output = Play("run 1 Throttle=1", "show Helicopter/Prop", "run 120 Throttle=1", "show Helicopter");
		Assert.Contains("Engines Power: True", output);
		Assert.Contains("Prop=100 (delta=100)", output);
		Assert.Contains("clip=rotor playing=True", output);
		Assert.Contains("Prop=12100 (delta=100)", output);
		Assert.True(Hud(output, "Alt=") > 0);

		// 121 frames up reach 12100, and 121 frames down bring it back to 0, which also shuts the
		// engine off.
		output = Play("run 121 Throttle=1", "run 121 Throttle=-1");
		Assert.Contains("Engines Power: False", Last(output, "Engines"));
		Assert.Contains("Prop=0 (", Last(output, "Prop="));

		// P has to be a fresh press. Input counts a key as down only if it is held now and was not
		// held in the previous frame, so the plain run 1 in between is what lets the second P
		// count as a new press.
		output = Play("run 1 P", "show Helicopter", "run 1", "run 1 P", "show Helicopter");
		Assert.Contains("Engines Power: True", output);
		Assert.Contains("clip=engineStart playing=True", output);
		Assert.Contains("Engines Power: False", Last(output, "Engines"));
		Assert.Contains("clip=engineStop playing=True", output);
	}

	[Fact]
	public void Throttle_clamps_between_zero_and_the_maximum()
	{
		// At 100 per frame the 42000 maximum is reached after 420 frames, so frames 421 to 425 add
		// nothing and print delta=0.
		var output = Play("run 425 Throttle=1");
		Assert.Contains("Prop=42000 (delta=0)", output);
		// 420 frames down take 42000 back to 0. The 421st frame and the extra one stay clamped at
		// 0.
		output = Play("run 425 Throttle=1", "run 421 Throttle=-1", "run 1 Throttle=-1");
		Assert.Contains("Prop=0 (delta=0)", Last(output, "Prop="));
		Assert.Contains("Engines Power: False", Last(output, "Engines"));
	}

	[Fact]
	public void Steady_throttle_hovers_at_the_weight_and_T_sets_the_hover_value()
	{
		// 150 frames take the throttle to 15000. Once the stick is released, the last printed
		// value must be 9810 and the vertical speed below 2.
		var output = Play("run 150 Throttle=1", "run 1", "show Helicopter", "run 60", "show Helicopter");
		Assert.Contains("Hovering: False", output);
		Assert.Contains("Hovering: True", Last(output, "Engines"));
		Assert.Equal(9810, Hud(output, "Prop="), 0);
		Assert.True(Shown(output, "Helicopter", "vel")[1] < 2);

		// T has to set 9810 in the same frame, even while Throttle=1 is still held.
		output = Play("run 150 Throttle=1", "run 1 Throttle=1 T");
		Assert.Contains("Prop=9810 (", output);
	}

	[Fact]
	public void Hovering_is_off_at_the_minimum_and_maximum_and_on_when_leaving_the_maximum()
	{
		// Neither zero throttle nor the 42000 maximum may ever print Hovering: True.
		var output = Play("run 1", "run 425 Throttle=1");
		Assert.Contains("Hovering: False", output);
		Assert.DoesNotContain("Hovering: True", output);
		// Two idle frames after the maximum are enough for hovering to switch on.
		output = Play("run 425 Throttle=1", "run 2");
		Assert.Contains("Hovering: True", output);
	}

	[Fact]
	public void Attitude_eases_and_the_helicopter_follows_with_the_engine_on()
	{
		// With the engine off, the HUD angles still ease past 20 and -20 degrees, but the body
		// keeps a zero rotation.
		var output = Play("run 30 Pitch=1 Yaw=1 Roll=1", "show Helicopter");
		Assert.True(Hud(output, "Ptch=") > 20);
		Assert.True(Hud(output, "Roll=") < -20);
		Assert.Equal(new float[] { 0, 0, 0 }, Shown(output, "Helicopter", "rot"));

		// With the engine on, the Prop child must share the body's rotation, while MainRotor's own
		// x angle must be greater.
		output = Play("run 1 Throttle=1", "run 30 Pitch=1 Yaw=1 Roll=1", "show Helicopter", "show Helicopter/Prop", "show Helicopter/Prop/MainRotor");
		var rotation = Shown(output, "Helicopter", "rot");
		Assert.Equal(rotation, Shown(output, "Prop", "rot"));
		Assert.True(rotation[0] > 20 && rotation[1] > 40 && rotation[2] > 300);
		Assert.True(Shown(output, "MainRotor", "rot")[0] > rotation[0]);

		// Precision 2 means all three readings must round to 0 at two decimal places after 200
		// idle frames.
		output = Play("run 30 Pitch=1 Yaw=1 Roll=1", "run 200");
		Assert.Equal(0, Hud(output, "Ptch="), 2);
		Assert.Equal(0, Hud(output, "Yaw="), 2);
		Assert.Equal(0, Hud(output, "Roll="), 2);
	}

	[Fact]
	public void Yaw_steps_and_stops_at_two_each_way()
	{
		// Yaw moves 0.2 per frame: one frame gives 0.2, ten frames reach 2, and the eleventh stays
		// at 2. The trailing '\n' rules out values such as 2.2.
		Assert.Contains("Yaw=2\n", Play("run 11 Yaw=1"));
		Assert.Contains("Yaw=-2\n", Play("run 20 Yaw=-1"));
		Assert.Contains("Yaw=0.2\n", Play("run 1 Yaw=1"));
	}

	[Fact]
	public void Props_spin_up_with_the_rotor_sound_follow_the_throttle_and_spin_down()
	{
		var output = Play("run 50 Throttle=1", "show Helicopter/Prop", "run 100 Throttle=1", "show Helicopter/Prop",
			"show Helicopter/Prop/MainRotor/Spinner", "run 1 Throttle=1", "show Helicopter/Prop/MainRotor/Spinner");
		// After 50 frames the volume must start with 0.1 and the pitch be exactly 1. By 150 frames
		// the volume is 1 and the pitch 0.9.
		Assert.Matches(@"Prop pos=.* volume=0\.1\d* pitch=1\s", output);
		Assert.Contains("volume=1 pitch=0.9", output);
		// Removing the text from the last "Spinner pos" onward makes Shown read the show one frame
		// earlier. Adding 360 before the modulo handles the wrap, for example 10 − 346 = −336
		// becomes 24.
		var turn = Shown(output, "Spinner", "rot")[1] - Shown(output.Remove(output.LastIndexOf("Spinner pos")), "Spinner", "rot")[1];
		Assert.Equal(24, (turn + 360) % 360, 0);

		// 700 frames at -1 after reaching 15000 leave the rotor sound stopped at volume 0.
		output = Play("run 150 Throttle=1", "run 700 Throttle=-1", "show Helicopter/Prop");
		Assert.Contains("playing=False volume=0 ", output);
	}

	[Fact]
	public void Ground_indicator_spins_under_the_hardpoint_and_shows_above_two_meters()
	{
		var output = Play("run 1", "show GroundIndicator(Clone)/IndicatorMesh");
		// After one frame the mesh has turned 3 degrees about y and is hidden, since the
		// helicopter is still on the ground.
		Assert.Contains("IndicatorMesh pos=(0.0, 0.0, 0.0) rot=(0.0, 3.0, 0.0) scale=(1.0, 1.0, 1.0) visible=False", output);
		// 230 frames at 3 degrees each make 690, which shows as 330. The mesh must sit at the
		// hardpoint's x and z with y = 0.
		output = Play("run 200 Throttle=1", "run 30 Throttle=1 Pitch=1", "show GroundIndicator(Clone)/IndicatorMesh", "show Helicopter/LowerHardpoint");
		Assert.Contains("rot=(0.0, 330.0, 0.0) scale=(1.0, 1.0, 1.0) visible=True", output);
		var hardpoint = Shown(output, "LowerHardpoint", "pos");
		Assert.True(hardpoint[1] > 2 && hardpoint[2] > 0);
		Assert.Equal(new[] { hardpoint[0], 0, hardpoint[2] }, Shown(output, "IndicatorMesh", "pos"));
	}

	[Fact]
	public void C_hinges_one_cargo_chain_to_the_lower_hardpoint()
	{
		// The plain run 1 releases C, so the second C is a new press, yet only one chain is made.
		var output = Play("run 1 C", "run 1", "run 1 C", "show Chain(Clone)/TopLink");
		Assert.Single(Regex.Matches(output, "Attaching Chains for cargo"));
		Assert.Contains("hinge=LowerHardpoint", output);
	}

	[Fact]
	public void The_hook_takes_one_crate_at_a_time()
	{
		// After the pick-up, Crate1 is gone and an AttachedCrate clone hangs on the Hook. A second
		// touch leaves Crate2 where it is.
		var output = Play("run 1 C", "enter Chain(Clone)/CargoGrabArea Crate1/GrabArea", "show AttachedCrate(Clone)", "show Crate1",
			"enter Chain(Clone)/CargoGrabArea Crate2/GrabArea", "show Crate2");
		Assert.Contains("Hook touching Cargo!", output);
		Assert.Contains("AttachedCrate(Clone) pos=", output);
		Assert.Contains("hinge=Hook", output);
		Assert.Contains("error: no object Crate1", output);
		Assert.Contains("Crate2 pos=", output);

		// Once D drops the load, the hook can take Crate2, so Crate2 disappears too.
		output = Play("run 1 C", "enter Chain(Clone)/CargoGrabArea Crate1/GrabArea", "run 1 D", "enter Chain(Clone)/CargoGrabArea Crate2/GrabArea", "show Crate2");
		Assert.Contains("error: no object Crate2", output);
	}

	[Fact]
	public void D_drops_the_crate_which_cannot_be_picked_up_for_two_seconds()
	{
		// Right after the drop, the grab area is red with its collider off, so the touch that
		// follows takes nothing and only one pick-up is logged.
		var output = Play("run 200 Throttle=1", "run 1 C", "enter Chain(Clone)/CargoGrabArea Crate1/GrabArea", "run 1 D", "run 1 T",
			"show FallingCrate(Clone)", "show FallingCrate(Clone)/GrabArea", "enter Chain(Clone)/CargoGrabArea FallingCrate(Clone)/GrabArea");
		Assert.True(Shown(output, "FallingCrate(Clone)", "vel")[1] < 0);
		Assert.Contains("visible=True color=RGBA(1.000, 0.000, 0.000, 1.000) collider=False", output);
		Assert.Single(Regex.Matches(output, "Hook touching Cargo!"));

		// 101 frames later the area is white with its collider back, and touching it takes the
		// crate away again.
		output = Play("run 1 C", "enter Chain(Clone)/CargoGrabArea Crate1/GrabArea", "run 1 D", "run 101",
			"show FallingCrate(Clone)/GrabArea", "enter Chain(Clone)/CargoGrabArea FallingCrate(Clone)/GrabArea", "show FallingCrate(Clone)");
		Assert.Contains("visible=True color=RGBA(1.000, 1.000, 1.000, 1.000) collider=True", output);
		Assert.Contains("error: no object FallingCrate(Clone)", output);

		Assert.Contains("No cargo to detach!", Play("run 1 C", "run 1 D"));
	}

	[Fact]
	public void Two_cargo_drops_win_and_the_button_reloads()
	{
		// Only the crates themselves count as drops. The helicopter body and a grab area do not,
		// so the first drop leaves one more to make and the second one wins.
		var output = Play("enter CargoDropPoint Crate1", "enter CargoDropPoint Helicopter/Body", "enter CargoDropPoint Crate2/GrabArea",
			"run 1", "show Crate1", "enter CargoDropPoint Crate2", "run 1", "show CargoDropPoint",
			"click YOU WIN! TRY AGAIN?", "run 1", "run 1");
		Assert.Equal(2, Regex.Matches(output, "Cargo dropped in Cargo Drop!").Count);
		Assert.Contains("Need to make 1 more Cargo drops", output);
		Assert.Contains("error: no object Crate1", output);
		Assert.Contains("[YOU WIN! TRY AGAIN?]", output);
		Assert.Contains("clip=win playing=True", output);
		// A click is seen by OnGUI at the end of a run, and the host then reloads the scene, so
		// the second run 1 prints a fresh count of 2.
		Assert.Contains("Need to make 2 more Cargo drops", Last(output, "Need"));
	}

	[Fact]
	public void The_pad_lights_while_the_helicopter_is_in_it_and_wins_with_the_engine_off()
	{
		var output = Play("run 1", "show Destination", "enter Destination Helicopter/Body", "show Destination",
			"exit Destination Helicopter/Body", "show Destination");
		// The three Destination lines come out in order: before entering, while inside and after
		// leaving.
		var shown = output.Split('\n').Where(line => line.StartsWith("Destination")).ToArray();
		Assert.Contains("RGBA(0.500, 0.500, 0.500, 1.000)", shown[0]);
		Assert.Contains("RGBA(1.000, 1.000, 1.000, 1.000)", shown[1]);
		Assert.Contains("RGBA(0.500, 0.500, 0.500, 1.000)", shown[2]);

		// Staying on the pad with the engine on must not win.
		output = Play("run 1 Throttle=1", "stay Destination Helicopter/Body", "run 1");
		Assert.DoesNotContain("YOU WIN", output);

		output = Play("stay Destination Helicopter/Body", "click YOU WIN! TRY AGAIN?", "run 1", "run 1");
		Assert.Contains("[YOU WIN! TRY AGAIN?]", output);
		// Only the text after the last HUD line is checked, which is the frame printed after the
		// reload.
		Assert.DoesNotContain("YOU WIN", output.Substring(output.LastIndexOf("Engines")));
	}

	[Fact]
	public void Losing_the_tail_rotor_spins_and_drops_the_helicopter_into_a_crash()
	{
		// Alpha1 takes the tail rotor away while hovering. Ten frames later the yaw must be
		// between 240 and 330 and the body falling, while the rig's heading stays at 0.
		var output = Play("run 150 Throttle=1", "run 30", "run 1 Alpha1", "show Helicopter", "show CameraRig", "run 10", "show Helicopter",
			"show CameraRig", "enter Helicopter/CrashTrigger Ground", "run 1", "show Explosion(Clone)", "run 5 Throttle=1", "show Helicopter", "show CameraRig");
		var yaw = Shown(output, "Helicopter", "rot")[1];
		Assert.InRange(yaw, 240, 330);
		Assert.True(Shown(output, "Helicopter", "vel")[1] < 0);
		Assert.Equal(0, Shown(output, "CameraRig", "rot")[1]);
		Assert.Contains("****CRASH IMPACT****", output);
		Assert.True(Shown(output, "Explosion(Clone)", "scale")[0] > 1);
		Assert.Contains("[YOU CRASHED! TRY AGAIN?]", output);
		Assert.True(Shown(output, "CameraRig", "pos")[1] > Shown(output, "Helicopter", "pos")[1]);

		// 101 frames after the impact the explosion is gone, and the crash button reloads the
		// scene.
		output = Play("run 1 Alpha1", "enter Helicopter/CrashTrigger Ground", "run 101", "show Explosion(Clone)",
			"click YOU CRASHED! TRY AGAIN?", "run 1", "run 1");
		Assert.Contains("error: no object Explosion(Clone)", output);
		Assert.DoesNotContain("CRASHED", output.Substring(output.LastIndexOf("Engines")));
	}

	[Fact]
	public void Impact_comes_only_from_solid_ground_while_crashing_and_only_once()
	{
		// All three touches fire the trigger. The first happens before Alpha1 and the second is on
		// the Destination pad, so only the first Ground touch after the crash begins makes the one
		// impact.
		var output = Play("enter Helicopter/CrashTrigger Ground", "run 1 Alpha1", "enter Helicopter/CrashTrigger Destination",
			"run 1", "show Explosion(Clone)", "enter Helicopter/CrashTrigger Ground", "enter Helicopter/CrashTrigger Ground");
		Assert.Equal(3, Regex.Matches(output, "Crash Trigger Fired").Count);
		Assert.Contains("error: no object Explosion(Clone)", output);
		Assert.Single(Regex.Matches(output, @"\*\*\*\*CRASH IMPACT"));
	}

	[Fact]
	public void Rotors_report_damage_from_solid_colliders_only()
	{
		var output = Play("enter Helicopter/Prop/MainRotor Ground", "stay Helicopter/Prop/TailRotor Ground",
			"enter Helicopter/Prop/MainRotor Destination", "stay Helicopter/Prop/TailRotor CargoDropPoint");
		// Comparing the whole output shows that touching the Destination pad or the CargoDropPoint
		// prints nothing.
		Assert.Equal("Main Rotor Damage!\nTail Rotor Damage!\n", output);
	}

	[Fact]
	public void The_chase_camera_follows_turns_by_hand_and_holds_its_heading_after_a_drag()
	{
		var output = Play("run 150 Throttle=1", "run 10 Yaw=1", "show CameraRig", "run 5 mouse1 Mouse_X=1", "show CameraRig",
			"run 1", "run 10 Yaw=1", "show Helicopter", "show CameraRig");
		var rigs = output.Split('\n').Where(line => line.StartsWith("CameraRig")).ToArray();
		// Ten frames of yaw turn the following rig between 1 and 9 degrees.
		Assert.InRange(Shown(rigs[0], "CameraRig", "rot")[1], 1, 9);
		var dragged = Shown(rigs[1], "CameraRig", "rot")[1];
		Assert.True(dragged > 30);
		// After the drag the rig keeps its heading through more yaw, while its position still
		// matches the helicopter's.
		Assert.Equal(dragged, Shown(output, "CameraRig", "rot")[1]);
		Assert.Equal(Shown(output, "Helicopter", "pos"), Shown(output, "CameraRig", "pos"));
	}

	[Fact]
	public void Camera_modes_switch_on_right_and_middle_clicks_and_R()
	{
		// Two command lines in one string. Play's join treats its '\n' like any other line break.
		const string drag = "run 5 Throttle=1 mouse1 Mouse_X=1\nrun 1 Throttle=1";
		// A right click soon after a drag keeps the heading; a later one goes back to automatic.
		var output = Play(drag, "run 1 Throttle=1 mouse1", "run 1 Throttle=1", "run 10 Throttle=1 Yaw=1", "show CameraRig");
		// A separate run of the same drag gives the reference heading.
		var heading = Shown(Play(drag, "show CameraRig"), "CameraRig", "rot")[1];
		Assert.Equal(heading, Shown(output, "CameraRig", "rot")[1]);
		output = Play(drag, "run 30 Throttle=1", "run 1 Throttle=1 mouse1", "run 1 Throttle=1", "run 10 Throttle=1 Yaw=1", "show CameraRig");
		Assert.NotEqual(heading, Shown(output, "CameraRig", "rot")[1]);

		// The middle button stops the following, and pressed again turns it back to manual.
		output = Play("run 1 mouse2", "run 150 Throttle=1", "show CameraRig", "show Helicopter");
		// While following is stopped, the rig stays at y = 0 as the helicopter climbs.
		Assert.Equal(0, Shown(output, "CameraRig", "pos")[1]);
		Assert.NotEqual(0, Shown(output, "Helicopter", "pos")[1]);
		output = Play("run 1 mouse2", "run 1", "run 1 mouse2", "run 100 Throttle=1 Mouse_Y=1", "show CameraRig", "show Helicopter");
		Assert.NotEqual(0, Shown(output, "CameraRig", "rot")[0]);
		Assert.Equal(Shown(output, "Helicopter", "pos"), Shown(output, "CameraRig", "pos"));

		// R makes it automatic again.
		output = Play(drag, "run 1 Throttle=1 R", "run 10 Throttle=1 Yaw=1", "show CameraRig");
		Assert.NotEqual(heading, Shown(output, "CameraRig", "rot")[1]);
	}

	[Fact]
	public void The_landing_helper_stands_where_the_helicopter_is()
	{
		var output = Play("run 150 Throttle=1", "show Helicopter", "show LandingHelper");
		Assert.NotEqual(0, Shown(output, "Helicopter", "pos")[1]);
		Assert.Equal(Shown(output, "Helicopter", "pos"), Shown(output, "LandingHelper", "pos"));
	}

	[Fact]
	public void Escape_ends_the_run()
	{
		// After Escape, show prints no object line at all.
		Assert.DoesNotContain("Helicopter pos=", Play("run 1 Escape", "show Helicopter"));
	}

	[Fact]
	public void C_hinges_a_test_chain_to_the_attachment_point()
	{
		Assert.Contains("TopLink pos=(0.0, 5.0, -20.0) rot=(0.0, 0.0, 0.0) scale=(1.0, 1.0, 1.0) vel=(0.0, 0.0, 0.0) hinge=AttachmentPoint",
			Play("run 1 C", "show TestChain(Clone)/TopLink"));
	}

	[Fact]
	public void The_old_flight_model_lifts_turns_its_rotors_and_tilts_from_the_stick()
	{
		// Rotor speed holds at 0 under -1 and gains 0.001 per frame, so 1001 frames stop at the
		// cap of 1.
		var output = Play("run 2 Vertical2=-1", "run 1 Vertical2=1", "run 10 Vertical2=1 Vertical=1 Horizontal=-1 Horizontal2=0.5",
			"show OldHelicopter", "show OldHelicopter/MainRotor");
		Assert.Contains("mRotor:True, vel=0\n", output);
		Assert.Contains("mRotor:True, vel=0.001\n", output);
		Assert.Contains("Pitch:1 | Yaw:0.5 | Roll:-1", output);
		Assert.True(Hud(output, "Alt:") > 0);
		Assert.NotEqual(0, Shown(output, "OldHelicopter", "rot")[0]);
		Assert.NotEqual(Shown(output, "OldHelicopter", "rot"), Shown(output, "MainRotor", "rot"));
		Assert.Contains("mRotor:True, vel=1\n", Play("run 1001 Vertical2=1"));
	}
}
