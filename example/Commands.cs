/*
 * Runs one text command against the built scene and returns text to print, or null when there is
 * nothing to say. Run splits the line on whitespace and dispatches on the first word. Each command
 * acts through the game's own handlers, the simulated pointer or reflection, then advances time
 * with Host.Run or Host.Step so the game reacts before the next command. Object names are resolved
 * with Scene.Find, and exceptions come back as their messages instead of escaping.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using TouchScript;
using TouchScript.Gestures;
using CalviLioKit;

namespace Example {

	/// <summary>
	/// The start's commands: press, answer, tap, drag, call, wait, show. Each returns what it prints
	/// (besides what the game logs).
	/// </summary>
	public static class Commands {

		/// <summary>
		/// One frame at 60 fps, the step Tap and Drag take between pointer events.
		/// </summary>
		const float frame = 1f / 60f;

		public static string Run(string line) {
			// A null separator array splits on any whitespace, and RemoveEmptyEntries drops runs
			// of spaces, so "tap  Bag" still gives two words.
			string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			try {
				switch (words[0]) {
				case "press": return Press(words[1]);
				case "answer": UIController.instance.parentalGate.Answer(int.Parse(words[1])); Host.Run(0.1f); return null;
				case "tap": return Tap(words[1]);
				case "drag": return Drag(words[1], words[2]);
				case "call": return Call(words[1], words[2], words.Skip(3).ToArray());
				case "wait": Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); return null;
				case "show": return Show(words[1], words.Length > 2 ? words[2] : null);
				default: return "unknown command " + words[0];
				}
			} catch (IndexOutOfRangeException) {
				// A command short of words, such as "drag Bag" with no target, indexes past the
				// array and ends here.
				return "missing argument";
			} catch (Exception e) {
				// Reflection wraps errors thrown by an invoked method, so the inner exception
				// holds the game's own message.
				return (e.InnerException ?? e).Message;
			}
		}

		/// <summary>
		/// The scene's UI buttons: a button takes the press only while it is on screen.
		/// </summary>
		static string Press(string button) {
			string name;
			Action onClick;
			switch (button) {
			case "play": name = "PlayButton"; onClick = GameUIManager.instance.OnTapOnPlayButton; break;
			case "home": name = "MenuButton"; onClick = GameUIManager.instance.OnTapOnHomeButton; break;
			case "left": name = "LeftArrow"; onClick = () => GameUIManager.instance.OnTapChangeRoomButton(-1); break;
			case "right": name = "RightArrow"; onClick = () => GameUIManager.instance.OnTapChangeRoomButton(1); break;
			case "buy": name = "BuyButton"; onClick = GameUIManager.instance.BuyFullVersionController.OnBuyFullVersionTap; break;
			case "parental": name = "ParentalButton"; onClick = GameUIManager.instance.OnTapOnParentalControlButton; break;
			default: return "unknown button " + button;
			}
			GameObject go = Scene.Find(name);
			Image image = go.GetComponent<Image>();
			// A button counts as hidden when it is inactive in the hierarchy or its Image is
			// disabled; without an Image only the active check applies.
			if (!go.activeInHierarchy || (image != null && !image.enabled)) {
				return name + " is not on screen";
			}
			// The handler is called directly, with no pointer events, then 0.1 s of frames let the
			// game react.
			onClick();
			Host.Run(0.1f);
			return null;
		}

		static string Tap(string target) {
			GameObject go = Scene.Find(target);
			if (go == null) {
				return "no object " + target;
			}
			// The point is the collider centre of the object that holds the gesture, not of the
			// named parent.
			Vector2 point = ScreenPoint(GestureObject(go, true));
			PointerHost.Press(point);
			// One frame between press and release lets the gesture see both phases.
			Host.Step(frame);
			PointerHost.Release();
			Host.Run(0.1f);
			return null;
		}

		/// <summary>
		/// The finger goes from FROM to TO in small moves. When TO is an object, the finger aims a
		/// little below it, so the item that the game holds above the finger lands over TO.
		/// </summary>
		static string Drag(string from, string to) {
			GameObject fromObject = Scene.Find(from);
			// When no object has that name, FROM is read as "x,y" screen pixels.
			Vector2 start = fromObject != null ? ScreenPoint(GestureObject(fromObject, false)) : Pixels(from);
			GameObject toObject = Scene.Find(to);
			// The drop point sits 6% of the screen height below TO; on a 1080-pixel screen that is
			// 64.8 pixels lower.
			Vector2 end = toObject != null ? ScreenPoint(toObject) - new Vector2(0, Screen.height * 0.06f) : Pixels(to);
			PointerHost.Press(start);
			Host.Step(frame);
			const int steps = 20;
			// Twenty moves with two frames each take the finger along the line in 40 frames, about
			// 0.67 s.
			for (int i = 1; i <= steps; i++) {
				PointerHost.Move(start + (end - start) * ((float)i / steps));
				Host.Step(frame);
				Host.Step(frame);
			}
			// The finger rests on TO for half a second before lifting.
			Host.Run(0.5f);
			PointerHost.Release();
			Host.Run(0.1f);
			return null;
		}

		static Vector2 Pixels(string text) {
			string[] parts = text.Split(',');
			// Name lookup has already failed by now, so a string that is not two comma-separated
			// numbers is reported as a missing object.
			if (parts.Length != 2) {
				throw new ArgumentException("no object " + text);
			}
			return new Vector2(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// The object that takes the finger: the object itself when it carries a gesture, else its
		/// first active child that does (a tap gesture first when tapping).
		/// </summary>
		static GameObject GestureObject(GameObject go, bool tap) {
			if (go.GetComponent<Gesture>() != null) {
				return go;
			}
			Gesture gesture = null;
			if (tap) {
				// When tapping, a child's TapGesture is preferred over some other gesture found
				// earlier.
				gesture = go.GetComponentInChildren<TapGesture>();
			}
			if (gesture == null) {
				gesture = go.GetComponentInChildren<Gesture>();
			}
			return gesture != null ? gesture.gameObject : go;
		}

		public static Vector2 ScreenPoint(GameObject go) {
			Vector3 world = go.transform.position;
			BoxCollider2D box2D = go.GetComponent<BoxCollider2D>();
			BoxCollider box = go.GetComponent<BoxCollider>();
			// A 2D box's offset wins over a 3D box's centre; with neither, the transform's
			// position is used.
			if (box2D != null) {
				world = go.transform.TransformPoint(box2D.offset);
			} else if (box != null) {
				world = go.transform.TransformPoint(box.center);
			}
			Vector3 screen = Camera.main.WorldToScreenPoint(world);
			return new Vector2(screen.x, screen.y);
		}

		/// <summary>
		/// A public call, as an inspector event would make it: arguments are converted to the
		/// method's parameter types (numbers, bools, strings, enum names).
		/// </summary>
		static string Call(string target, string method, string[] args) {
			GameObject go = Scene.Find(target);
			if (go == null) {
				return "no object " + target;
			}
			// The method is written "Component.Method"; with no dot, parts[1] is out of range and
			// Run reports a missing argument.
			string[] parts = method.Split('.');
			// Only components from the game's assembly (that of GameManager) can match, so a
			// same-named engine type is never chosen.
			Component component = go.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == parts[0] && c.GetType().Assembly == typeof(GameManager).Assembly);
			if (component == null) {
				return target + " has no " + parts[0];
			}
			// The first public method with that name whose extra parameters are all optional wins;
			// for (int a, bool b = false) given one argument, b takes its default below.
			MethodInfo info = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
				.FirstOrDefault(m => m.Name == parts[1] && m.GetParameters().Length >= args.Length
					&& m.GetParameters().Skip(args.Length).All(p => p.IsOptional));
			if (info == null) {
				return parts[0] + " has no public " + parts[1] + " taking " + args.Length + " arguments";
			}
			ParameterInfo[] parameters = info.GetParameters();
			object[] values = new object[parameters.Length];
			for (int i = 0; i < parameters.Length; i++) {
				values[i] = i < args.Length ? Convert(args[i], parameters[i].ParameterType) : parameters[i].DefaultValue;
			}
			object result = info.Invoke(component, values);
			Host.Run(0.1f);
			return info.ReturnType == typeof(void) ? null : "returned " + Format(result);
		}

		static object Convert(string text, Type type) {
			if (type.IsEnum) {
				return Enum.Parse(type, text);
			}
			if (typeof(UnityEngine.Object).IsAssignableFrom(type)) {
				GameObject go = Scene.Find(text);
				// Object arguments are scene names: a GameObject parameter gets the object, a
				// component parameter that component on it.
				return type == typeof(GameObject) ? (object)go : go.GetComponent(type);
			}
			// Invariant culture means numbers use a dot, as in "1.5".
			return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Active state, world position and the public values of the object's components (or of
		/// the one named).
		/// </summary>
		static string Show(string target, string componentName) {
			GameObject go = Scene.Find(target);
			if (go == null) {
				return "no object " + target;
			}
			StringBuilder text = new StringBuilder();
			text.Append(go.name).Append(" active=").Append(go.activeInHierarchy).Append(" position=").Append(Format(go.transform.position))
				.Append(" rotation=").Append(Format(go.transform.eulerAngles)).Append(" scale=").Append(Format(go.transform.localScale));
			foreach (Component component in go.GetComponents<Component>()) {
				Type type = component.GetType();
				// Transform is skipped because its values are already in the first line.
				if (component is Transform || (componentName != null && type.Name != componentName)) {
					continue;
				}
				text.Append("\n  ").Append(type.Name).Append(':');
				if (component is Behaviour) {
					text.Append(" enabled=").Append(((Behaviour)component).enabled);
				}
				// Walks the type and its base types up to the first one from Host's assembly;
				// DeclaredOnly makes each level list just its own members.
				for (Type t = type; t != null && t.Assembly != typeof(Host).Assembly; t = t.BaseType) {
					AppendValues(text, component, t);
				}
				// A component whose own type comes from Host's assembly skips the loop and gets
				// only its declared members here.
				if (type.Assembly == typeof(Host).Assembly) {
					AppendValues(text, component, type);
				}
			}
			return text.ToString();
		}

		static void AppendValues(StringBuilder text, Component component, Type type) {
			const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
			foreach (FieldInfo field in type.GetFields(flags)) {
				text.Append(' ').Append(field.Name).Append('=').Append(Format(field.GetValue(component)));
			}
			foreach (PropertyInfo property in type.GetProperties(flags)) {
				// Indexers and set-only properties are left out, as reading them needs arguments
				// or a getter.
				if (property.GetIndexParameters().Length == 0 && property.GetGetMethod() != null) {
					text.Append(' ').Append(property.Name).Append('=').Append(Format(property.GetValue(component)));
				}
			}
		}

		public static string Format(object value) {
			// Unity's overloaded == makes a destroyed object equal null, so it prints "null"
			// rather than a name.
			if (value == null || (value is UnityEngine.Object && (UnityEngine.Object)value == null)) {
				return "null";
			}
			if (value is UnityEngine.Object) {
				return ((UnityEngine.Object)value).name;
			}
			if (value is Vector3) {
				Vector3 v = (Vector3)value;
				return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", v.x, v.y, v.z);
			}
			if (value is float) {
				// Three decimals at most: 1.23456 prints as "1.235".
				return ((float)value).ToString("0.###", CultureInfo.InvariantCulture);
			}
			if (value is ICollection) {
				// Collections print only their count, such as "[3]".
				return "[" + ((ICollection)value).Count + "]";
			}
			return System.Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}
}
