using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using SimpleJSON;
using UnityEngine;

// Helpers of the level editor: its GUI, the keys it watches, the meshes it shows, and the JSON it reads and writes.
public static class REUtility
{
	public static int DrawCalls;

	public static void Label(string text, params GUILayoutOption[] options)
	{
		GUILayout.Label(text, options);
	}

	public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
	{
		GUILayout.Label(text, style, options);
	}

	public static bool ShiftHeld()
	{
		return Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
	}

	public static bool CommandControlHeld()
	{
		return Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)
			|| Input.GetKey(KeyCode.LeftCommand) || Input.GetKey(KeyCode.RightCommand);
	}

	// Runs the action when the mouse went down on the GUI control drawn last.
	public static void CheckLastGUIObjectMouseDown(Action action)
	{
		if (Event.current.type == EventType.MouseDown && GUILayoutUtility.GetLastRect().Contains(Event.current.mousePosition))
		{
			action();
		}
	}

	// Every rendered part of the object gets a collider, so the mouse can pick it.
	public static void ApplyMeshCollidersToGameObject(GameObject obj)
	{
		foreach (Renderer r in obj.GetComponentsInChildren<Renderer>(true))
		{
			if (r.GetComponent<Collider>() == null)
			{
				r.gameObject.AddComponent<BoxCollider>();
			}
		}
	}

	// Clicking any collider of the object selects the editor instance behind it.
	public static void ApplyMouseSelectorsToGameObject(GameObject obj, REBaseInstance instance)
	{
		foreach (Collider c in obj.GetComponentsInChildren<Collider>(true))
		{
			RESelectableObject selectable = c.GetComponent<RESelectableObject>() ?? c.gameObject.AddComponent<RESelectableObject>();
			selectable.REObject = instance;
		}
	}

	// The art shown in place of the real meshes is Unity's cube: 12 triangles a renderer.
	public static int CalculateObjectTriangleCount(GameObject obj)
	{
		return obj.GetComponentsInChildren<MeshRenderer>(true).Length * 12;
	}

	// The box around all the object's colliders, relative to the object's position.
	public static void CalculateColliderBounds(GameObject obj, out Vector3 min, out Vector3 max)
	{
		min = Vector3.zero;
		max = Vector3.zero;
		bool first = true;
		foreach (Collider c in obj.GetComponentsInChildren<Collider>(true))
		{
			Bounds b = c.bounds;
			min = first ? b.min : Vector3.Min(min, b.min);
			max = first ? b.max : Vector3.Max(max, b.max);
			first = false;
		}
		if (!first)
		{
			min -= obj.transform.position;
			max -= obj.transform.position;
		}
	}

	// The level files' JSON: every value is a string, a vector is one string "x,y,z".
	public static class JSONParsing
	{
		static string Number(float f)
		{
			return f.ToString(CultureInfo.InvariantCulture);
		}

		static string Escape(string s)
		{
			return (s ?? string.Empty).Replace("\\", "\\\\").Replace("\"", "\\\"");
		}

		public static string Vec3ToJSON(Vector3 v)
		{
			return "\"" + Number(v.x) + "," + Number(v.y) + "," + Number(v.z) + "\"";
		}

		public static Vector3 JSONToVec3(string text)
		{
			string[] parts = text.Trim('"', ' ').Split(',');
			return new Vector3(
				float.Parse(parts[0], CultureInfo.InvariantCulture),
				float.Parse(parts[1], CultureInfo.InvariantCulture),
				float.Parse(parts[2], CultureInfo.InvariantCulture));
		}

		public static void AppendKeyValueJSONPair(string key, string value, StringBuilder builder)
		{
			builder.Append("\"").Append(Escape(key)).Append("\":\"").Append(Escape(value)).Append("\"");
		}

		public static void AppendKeyValueJSONPair(string key, bool value, StringBuilder builder)
		{
			AppendKeyValueJSONPair(key, value.ToString(), builder);
		}

		public static void AppendKeyValueJSONPair(string key, int value, StringBuilder builder)
		{
			AppendKeyValueJSONPair(key, value.ToString(CultureInfo.InvariantCulture), builder);
		}

		public static void AppendKeyValueJSONPair(string key, float value, StringBuilder builder)
		{
			AppendKeyValueJSONPair(key, Number(value), builder);
		}

		public static void AppendKeyValueJSONPair(string key, Vector3 value, StringBuilder builder)
		{
			builder.Append("\"").Append(Escape(key)).Append("\":").Append(Vec3ToJSON(value));
		}

		static T Parse<T>(JSONNode node, string key, T def, Func<string, T> parse)
		{
			JSONNode value = node[key];
			if (value == null)
			{
				return def;
			}
			try
			{
				return parse(value.Value);
			}
			catch (Exception)
			{
				return def;
			}
		}

		public static Vector3 SafeParse(JSONNode node, string key, Vector3 def)
		{
			return Parse(node, key, def, JSONToVec3);
		}

		public static bool SafeParse(JSONNode node, string key, bool def)
		{
			return Parse(node, key, def, bool.Parse);
		}

		public static float SafeParse(JSONNode node, string key, float def)
		{
			return Parse(node, key, def, s => float.Parse(s, CultureInfo.InvariantCulture));
		}

		public static int SafeParse(JSONNode node, string key, int def)
		{
			return Parse(node, key, def, s => int.Parse(s, CultureInfo.InvariantCulture));
		}
	}
}
