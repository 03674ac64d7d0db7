// Stand-in for Unity's engine (UnityEngine): the player loop. This class is the stand-in's own, not Unity's
// API: the host (the example, the tests) calls Step where Unity would run its loop.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class StandInLoop
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		private static int steps;

		/// <summary>
		/// Drops every object and sets the game time back to 0, as loading a new scene does.
		/// </summary>
		public static void Clear()
		{
			objects.Clear();
			touching.Clear();
			steps = 0;
			Time.time = 0;
		}

		/// <summary>
		/// One fixed step: every Start that is due, then FixedUpdate, the triggers, and Update.
		/// </summary>
		public static void Step()
		{
			Time.time = steps++ * Time.fixedDeltaTime;
			List<Behaviour> behaviours = new List<Behaviour>();
			foreach (GameObject gameObject in objects.ToArray())
			{
				behaviours.AddRange(gameObject.components.OfType<Behaviour>());
			}
			foreach (Behaviour behaviour in behaviours)
			{
				if (!behaviour.started && Send(behaviour, "Start"))
				{
					behaviour.started = true;
				}
			}
			foreach (Behaviour behaviour in behaviours)
			{
				if (behaviour.started)
				{
					Send(behaviour, "FixedUpdate");
				}
			}
			SendTriggers();
			foreach (Behaviour behaviour in behaviours)
			{
				if (behaviour.started)
				{
					Send(behaviour, "Update");
				}
			}
		}

		internal static void Awake(Component component)
		{
			Behaviour behaviour = component as Behaviour;
			if (behaviour != null && !behaviour.awoken && Send(behaviour, "Awake"))
			{
				behaviour.awoken = true;
			}
		}

		/// <summary>
		/// Calls the message method found by name, private ones included, on an enabled component of an
		/// active object; false when the component may not get messages now.
		/// </summary>
		private static bool Send(Behaviour behaviour, string message, params object[] arguments)
		{
			if (!behaviour.enabled || !behaviour.gameObject.activeInHierarchy)
			{
				return false;
			}
			MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
			{
				method.Invoke(behaviour, arguments);
			}
			return true;
		}

		/// <summary>
		/// OnTriggerEnter goes to the scripts of both objects on the step where two boxes begin to overlap
		/// and one of them is a trigger; each gets the other's collider.
		/// </summary>
		private static void SendTriggers()
		{
			List<BoxCollider> boxes = new List<BoxCollider>();
			foreach (GameObject gameObject in objects)
			{
				if (gameObject.activeInHierarchy)
				{
					boxes.AddRange(gameObject.components.OfType<BoxCollider>());
				}
			}
			HashSet<(Collider, Collider)> wasTouching = new HashSet<(Collider, Collider)>(touching);
			touching.Clear();
			for (int i = 0; i < boxes.Count; i++)
			{
				for (int j = i + 1; j < boxes.Count; j++)
				{
					if ((boxes[i].isTrigger || boxes[j].isTrigger) && boxes[i].Overlaps(boxes[j]))
					{
						touching.Add((boxes[i], boxes[j]));
						if (!wasTouching.Contains((boxes[i], boxes[j])))
						{
							SendToObject(boxes[i].gameObject, "OnTriggerEnter", boxes[j]);
							SendToObject(boxes[j].gameObject, "OnTriggerEnter", boxes[i]);
						}
					}
				}
			}
		}

		private static void SendToObject(GameObject gameObject, string message, object argument)
		{
			foreach (Behaviour behaviour in gameObject.components.OfType<Behaviour>().ToArray())
			{
				Send(behaviour, message, argument);
			}
		}
	}
}
