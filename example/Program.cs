// The host: it plays Unity's part. It builds the game's scene in code, loads it into the engine
// stand-in, runs frames from the commands on standard input, and prints what the game logs and shows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Main feeds standard input to Play; Play takes any TextReader, so commands can also come from
	/// a string or a file.
	/// </summary>
	static void Main() => Play(Console.In);

	public static void Play(TextReader input)
	{
		// Loading runs Scene and wakes every object reached from the returned roots before the
		// first command is read.
		Host.Load(Scene);
		// Host.quit is tested before each read, so once a frame calls Application.Quit the
		// remaining input lines are never read.
		for (string line; !Host.quit && (line = input.ReadLine()) != null;)
		{
			var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// Blank lines and lines whose first word starts with '#' are skipped as comments.
			if (words.Length == 0 || words[0].StartsWith('#')) continue;
			try
			{
				switch (words[0])
				{
					case "run":
						// For "run N ...", every word after the frame count that has no '=' is
						// held down on each of the N frames, such as "mouse0" or "Escape".
						var held = words.Skip(2).Where(w => !w.Contains('='));
						// Words of the form name=value become axes, with '_' turned into a space
						// so an axis name can stay one word: "run 10 mouse0 Mouse_X=0.5" holds
						// mouse0 for 10 frames with the axis "Mouse X" at 0.5. A repeated axis
						// name or a bad number throws, and the line is reported as an error.
						var axes = words.Skip(2).Except(held).Select(w => w.Split('=')).ToDictionary(a => a[0].Replace('_', ' '), a => float.Parse(a[1]));
						Host.Run(int.Parse(words[1]), held.ToList(), axes);
						break;
					case "enter":
					case "stay":
					case "exit":
						// The command word becomes the message name, so "enter" sends
						// "OnTriggerEnter"; both objects are looked up by path first.
						Host.Touch("OnTrigger" + char.ToUpper(words[0][0]) + words[0][1..], Find(words[1]), Find(words[2]));
						break;
					case "click":
						// The rest of the line is joined back with single spaces, so "click Start
						// Game" matches a button labelled "Start Game".
						Host.Click(string.Join(' ', words.Skip(1)));
						break;
					case "show":
						Show(Find(words[1]));
						break;
					default:
						throw new Exception("unknown command " + words[0]);
				}
			}
			catch (Exception e)
			{
				// Any failure in a command, including a missing word or an unknown object, prints
				// one error line and the next command still runs.
				Console.WriteLine("error: " + e.Message);
			}
		}
	}

	/// <summary>
	/// A path such as "Helicopter/Prop/MainRotor" names a root object first and then children below
	/// it.
	/// </summary>
	static GameObject Find(string path) => Host.Find(path) ?? throw new Exception("no object " + path);

	static void Show(GameObject g)
	{
		// Position and rotation are world values, while scale is local; the parts appended after
		// this one appear only when the object has that component.
		var line = $"{g.name} pos={g.transform.position} rot={g.transform.rotation.eulerAngles} scale={g.transform.localScale}";
		if (g.renderer) line += $" visible={g.renderer.enabled} color={g.renderer.material.color}";
		if (g.audio) line += $" clip={g.audio.clip?.name} playing={g.audio.isPlaying} volume={g.audio.volume} pitch={g.audio.pitch}";
		if (g.rigidbody) line += $" vel={g.rigidbody.velocity}";
		var joint = g.GetComponent<HingeJoint>();
		// The hinge is printed only while it has a connected body.
		if (joint && joint.connectedBody) line += $" hinge={joint.connectedBody.gameObject.name}";
		var collider = g.GetComponent<Collider>();
		if (collider) line += $" collider={collider.enabled}";
		Console.WriteLine(line);
	}

	static GameObject Make(string name, Transform parent = null, string tag = "Untagged")
	{
		var g = new GameObject(name) { tag = tag };
		g.transform.parent = parent;
		return g;
	}

	/// <summary>
	/// A plain Collider marked as a trigger; the host's Touch command is what reaches the scripts
	/// on such objects.
	/// </summary>
	static void Trigger(GameObject g) => g.AddComponent<Collider>().isTrigger = true;

	static AudioClip Clip(string name, float length) => new AudioClip { name = name, length = length };

	/// <summary>
	/// The chain root holds the ChainScript, which refers to both crates, and has three children: a
	/// hinged top link, a hook body and a trigger grab area. The chain is not among the roots that
	/// Scene returns, so it is reached only through the script fields that refer to it.
	/// </summary>
	static GameObject Chain(string name, GameObject attachedCrate, GameObject fallingCrate)
	{
		var chain = Make(name);
		var script = chain.AddComponent<ChainScript>();
		script.attachedCrate = attachedCrate;
		script.fallingCrate = fallingCrate;
		var topLink = Make("TopLink", chain.transform);
		topLink.AddComponent<Rigidbody>();
		topLink.AddComponent<HingeJoint>();
		Make("Hook", chain.transform).AddComponent<Rigidbody>();
		var grabArea = Make("CargoGrabArea", chain.transform);
		Trigger(grabArea);
		grabArea.AddComponent<CargoHookGrabAreaScript>();
		return chain;
	}

	/// <summary>
	/// Crates stand at height 0 and z = 10, offset along x: Crate1 at x = 5 and Crate2 at x = -5.
	/// Each has a spherical trigger child tagged "CargoTrigger".
	/// </summary>
	static GameObject Crate(string name, float x)
	{
		var crate = Make(name, null, "Cargo");
		crate.transform.localPosition = new Vector3(x, 0, 10);
		crate.AddComponent<Rigidbody>();
		crate.AddComponent<Collider>();
		crate.AddComponent<FallingCargoScript>();
		var grabArea = Make("GrabArea", crate.transform, "CargoTrigger");
		grabArea.AddComponent<SphereCollider>().isTrigger = true;
		grabArea.AddComponent<Renderer>();
		return crate;
	}

	// The scene's root objects; the prefabs are made here too, but never loaded.
	static IEnumerable<GameObject> Scene()
	{
		var attachedCrate = Make("AttachedCrate", null, "AttachedCargo");
		attachedCrate.AddComponent<Rigidbody>();
		attachedCrate.AddComponent<HingeJoint>();
		attachedCrate.AddComponent<Collider>();
		var fallingCrate = Crate("FallingCrate", 0);
		var groundIndicator = Make("GroundIndicator");
		groundIndicator.AddComponent<GroundPositionIndicatorScript>();
		Make("IndicatorMesh", groundIndicator.transform).AddComponent<Renderer>();
		var explosion = Make("Explosion");
		explosion.AddComponent<ExplosionScript>();
		var blast = explosion.AddComponent<AudioSource>();
		blast.clip = Clip("explosion", 2);
		// When a copy of the explosion is woken, its blast clip starts at once.
		blast.playOnAwake = true;

		var ground = Make("Ground");
		ground.AddComponent<Collider>();

		var helicopter = Make("Helicopter", null, "Helicopter");
		helicopter.AddComponent<Rigidbody>().mass = 1000;
		helicopter.AddComponent<AudioSource>();
		var control = helicopter.AddComponent<HelicopterControlScript>();
		control.engineStart = Clip("engineStart", 1);
		control.engineStop = Clip("engineStop", 1);
		control.cargoChain = Chain("Chain", attachedCrate, fallingCrate);
		control.groundPositionIndicator = groundIndicator;
		control.explosion = explosion;
		var prop = Make("Prop", helicopter.transform);
		prop.AddComponent<PropScript>();
		var rotorSound = prop.AddComponent<AudioSource>();
		rotorSound.clip = Clip("rotor", 1);
		rotorSound.loop = true;
		var mainRotor = Make("MainRotor", prop.transform);
		Trigger(mainRotor);
		mainRotor.AddComponent<MainRotorDamageScript>();
		Make("Spinner", mainRotor.transform);
		var tailRotor = Make("TailRotor", prop.transform);
		Trigger(tailRotor);
		tailRotor.AddComponent<TailRotorDamageScript>();
		Make("LowerHardpoint", helicopter.transform).AddComponent<Rigidbody>();
		var crashTrigger = Make("CrashTrigger", helicopter.transform);
		Trigger(crashTrigger);
		crashTrigger.AddComponent<CrashTriggerScript>();
		Make("Body", helicopter.transform).AddComponent<Collider>();

		var player = Make("Player");
		player.AddComponent<PlayerControlsScript>();

		var cameraRig = Make("CameraRig");
		cameraRig.AddComponent<CameraRigScript>().chaseTarget = helicopter;
		// The "MainCamera" tag is what lets Camera.main find this camera.
		Make("Main Camera", cameraRig.transform, "MainCamera").AddComponent<Camera>();

		var landingHelper = Make("LandingHelper");
		landingHelper.AddComponent<LandingHelperScript>().targetToFollow = helicopter;

		var destination = Make("Destination");
		Trigger(destination);
		destination.AddComponent<Renderer>();
		destination.AddComponent<DestinationScript>();

		var dropPoint = Make("CargoDropPoint");
		Trigger(dropPoint);
		dropPoint.AddComponent<AudioSource>().clip = Clip("win", 3);
		dropPoint.AddComponent<CargoDropPointScript>();

		var attachTest = Make("AttachTest");
		attachTest.transform.localPosition = new Vector3(0, 5, -20);
		// The test rig builds a second chain that refers to the same two crate objects as the
		// helicopter's chain.
		attachTest.AddComponent<ThrowawayAttachTest>().chainTest = Chain("TestChain", attachedCrate, fallingCrate);
		Make("AttachmentPoint", attachTest.transform).AddComponent<Rigidbody>();

		var oldHelicopter = Make("OldHelicopter");
		oldHelicopter.transform.localPosition = new Vector3(20, 0, 0);
		oldHelicopter.AddComponent<Rigidbody>();
		var oldModel = oldHelicopter.AddComponent<HelicopterPhysicsScriptOld>();
		// These rotors are named like the helicopter's own, so paths must tell them apart:
		// "OldHelicopter/MainRotor" versus "Helicopter/Prop/MainRotor".
		oldModel.mainRotor = Make("MainRotor", oldHelicopter.transform);
		oldModel.tailRotor = Make("TailRotor", oldHelicopter.transform);

		// The order of this array is the order in which the objects' scripts get their messages on
		// every frame.
		return new[] { ground, helicopter, player, cameraRig, landingHelper, destination, dropPoint,
			Crate("Crate1", 5), Crate("Crate2", -5), attachTest, oldHelicopter };
	}
}
