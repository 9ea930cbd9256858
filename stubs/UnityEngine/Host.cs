// A plain stand-in for the Unity engine, not the engine: the one class through which the host loads a
// scene, sets the input, runs frames, touches colliders, clicks buttons and finds objects.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static List<GameObject> roots = new List<GameObject>();
		internal static string click;
		internal static bool reload;
		static Func<IEnumerable<GameObject>> build;

		// Set by Application.Quit: the host stops running the game.
		public static bool quit { get; internal set; }

		public static void Load(Func<IEnumerable<GameObject>> scene)
		{
			build = scene;
			quit = reload = false;
			click = null;
			Input.held = new HashSet<string>();
			roots = scene().ToList();
			foreach (var root in roots) Awake(root);
		}

		// Each frame is FixedUpdate, the physics step, Update and LateUpdate; OnGUI runs once after the frames.
		public static void Run(int frames, IEnumerable<string> held, Dictionary<string, float> axes)
		{
			Input.axes = axes;
			for (int i = 0; i < frames; i++)
			{
				Input.previous = Input.held;
				Input.held = new HashSet<string>(held);
				Each("FixedUpdate");
				Step();
				Each("Update");
				Each("LateUpdate");
				Time.time += Time.deltaTime;
			}
			Each("OnGUI");
			click = null;
			if (reload) Load(build);
		}

		// Tells the scripts of both objects that their colliders touch ("OnTriggerEnter"), stay or part.
		public static void Touch(string message, GameObject a, GameObject b)
		{
			Collider colliderA = a.GetComponent<Collider>(), colliderB = b.GetComponent<Collider>();
			if (!colliderA.enabled || !colliderB.enabled) return;
			foreach (var script in a.components.OfType<MonoBehaviour>().ToList()) Send(script, message, colliderB);
			foreach (var script in b.components.OfType<MonoBehaviour>().ToList()) Send(script, message, colliderA);
		}

		public static void Click(string text) => click = text;

		public static GameObject Find(string path)
		{
			var names = path.Split('/', 2);
			var root = roots.FirstOrDefault(g => g.name == names[0]);
			return names.Length == 1 ? root : root?.transform.FindChild(names[1])?.gameObject;
		}

		internal static IEnumerable<GameObject> Tree(GameObject g) => g.transform.children.SelectMany(t => Tree(t.gameObject)).Prepend(g);
		internal static IEnumerable<GameObject> Scene() => roots.SelectMany(Tree);

		internal static void Awake(GameObject root)
		{
			foreach (var component in Tree(root).SelectMany(g => g.components).ToList())
			{
				if (component is MonoBehaviour) Send(component, "Awake");
				if (component is AudioSource { playOnAwake: true } audio) audio.Play();
			}
		}

		static void Each(string message)
		{
			foreach (var script in Scene().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
			{
				if (!script.started)
				{
					script.started = true;
					Send(script, "Start");
				}
				Send(script, message);
			}
		}

		// Unity's messages are methods found by name; an exception is logged and the game goes on.
		static void Send(Component script, string message, params object[] args)
		{
			if (!script) return;
			try { script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException.Message); }
		}

		// Moves the free bodies on root objects: gravity, velocity, angular velocity, and the ground at y = 0.
		static void Step()
		{
			foreach (var g in roots)
			{
				var body = g.rigidbody;
				if (body is null || g.GetComponent<HingeJoint>()?.connectedBody is not null) continue;
				body.velocity += Physics.gravity * Time.deltaTime;
				var position = g.transform.localPosition + body.velocity * Time.deltaTime;
				if (position.y < 0)
				{
					position.y = 0;
					body.velocity = Vector3.zero;
				}
				g.transform.localPosition = position;
				float turn = body.angularVelocity.Numerics.Length() * Time.deltaTime * Mathf.Rad2Deg;
				if (turn > 0) g.transform.localRotation = Quaternion.AngleAxis(turn, body.angularVelocity) * g.transform.localRotation;
			}
		}
	}
}
