// The host's part: loads scene 0, runs frames of 1/30 s, takes the typed commands and reports
// contacts the way the physics engine would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Turns typed commands into host frames and clicks, fakes contacts between chosen shapes, and
	/// prints the screen; touchTag, touchCount and contacts carry state from frame to frame.
	/// </summary>
	public static class Session
	{
		/// <summary>
		/// A wait of 1 second runs Math.Round(1 / (1/30)) = 30 frames.
		/// </summary>
		public const float FrameLength = 1f / 30;

		static string touchTag;
		static int touchCount;
		/// <summary>
		/// Holds the pairs reported in the last frame, against which Touch decides between Enter,
		/// Stay and Exit.
		/// </summary>
		static List<GameObject[]> contacts = new List<GameObject[]>();

		/// <summary>Loads scene 0: it is built at the end of the first frame and starts in the second.</summary>
		public static void Start()
		{
			// Both hooks must be set before LoadLevel, since the next Host.Frame builds the
			// pending scene through sceneBuilder and calls physics on every frame.
			Host.sceneBuilder = Scenes.Build;
			Host.physics = Touch;
			touchTag = null;
			// Cleared so that no Exit is reported for objects from an earlier session.
			contacts.Clear();
			Application.LoadLevel(0);
		}

		/// <summary>Carries out one command; returns what it prints.</summary>
		public static string Run(string line)
		{
			// A null separator array splits on whitespace, and empty entries from repeated spaces
			// are dropped.
			string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return "";
			// The switch key joins the command and its word count, so "touch Kugel_RED 3" matches
			// "touch 3", and a wrong word count falls to the default.
			switch (words[0] + " " + words.Length)
			{
			case "click 2":
				string refused = Click(words[1]);
				// A refused click returns without running a frame.
				if (refused != null) return refused + Environment.NewLine;
				break;
			case "key 2":
				if (words[1] != "escape") return "unknown key " + words[1] + Environment.NewLine;
				// The press lasts for the frame run below; Host.Frame clears keysDown after
				// Update.
				Host.Press(KeyCode.Escape);
				break;
			case "tilt 2":
				// The invariant culture makes "0.5" parse the same on every locale; a malformed
				// number throws.
				Input.acceleration = new Vector3(0, float.Parse(words[1], CultureInfo.InvariantCulture), 0);
				break;
			case "wait 2":
				// For example, 0.5 s gives 15 frames and 0.01 s gives 0; the loop stops early once
				// the game quits, and no extra frame follows.
				int frames = (int)Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) / FrameLength);
				for (int i = 0; i < frames && !Host.quit; i++) Host.Frame(FrameLength);
				return "";
			case "touch 3":
				touchTag = words[1];
				// int.Parse uses the current culture and throws on a non-number.
				touchCount = int.Parse(words[2]);
				break;
			case "show 1":
				// show runs no frame.
				return Screen();
			default:
				return "unknown command: " + line + Environment.NewLine;
			}
			// Every other accepted command is followed by one frame, so its effects are visible to
			// the next show.
			Host.Frame(FrameLength);
			return "";
		}

		static string Click(string name)
		{
			// Only scene objects active in the hierarchy count, and when names repeat, the one
			// made first wins.
			GameObject target = Host.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
			if (target == null) return "no " + name + " on the screen";
			Toggle toggle = target.GetComponent<Toggle>();
			if (toggle != null)
			{
				// A toggle is flipped without the visibility and canvas checks that buttons go
				// through.
				toggle.isOn = !toggle.isOn;
				return null;
			}
			Button button = target.GetComponent<Button>();
			// The button needs a visible image and an enabled nearest canvas.
			if (button == null || !Visible(button) || !CanvasShown(target.transform)) return "no button " + name + " on the screen";
			if (!button.enabled || !button.interactable) return name + " is locked";
			button.onClick.Invoke();
			return null;
		}

		static bool Visible(Button button)
		{
			// A button without an image counts as visible.
			return button.image == null || button.image.enabled;
		}

		static bool CanvasShown(Transform t)
		{
			// The nearest canvas up the parent chain decides; an object under no canvas is never
			// shown.
			for (; t != null; t = t.parent)
			{
				Canvas canvas = t.GetComponent<Canvas>();
				if (canvas != null) return canvas.enabled;
			}
			return false;
		}

		/// <summary>The first touchCount shapes tagged touchTag that still have a collider touch in a row.</summary>
		static void Touch()
		{
			// Consecutive found shapes pair up: with touchCount 4 and four shapes, the pairs are
			// (0,1), (1,2) and (2,3); a count of 0 or 1 gives no pairs.
			List<GameObject[]> now = new List<GameObject[]>();
			if (touchTag != null)
			{
				GameObject[] shapes = Shapes(touchTag).Take(touchCount).ToArray();
				for (int i = 1; i < shapes.Length; i++) now.Add(new[] { shapes[i - 1], shapes[i] });
			}
			foreach (GameObject[] pair in contacts)
				if (!now.Any(p => Same(p, pair))) Report("OnCollisionExit2D", pair);
			foreach (GameObject[] pair in now)
				Report(contacts.Any(p => Same(p, pair)) ? "OnCollisionStay2D" : "OnCollisionEnter2D", pair);
			contacts = now;
		}

		/// <summary>The shapes in play tagged tag: those that still have a collider.</summary>
		public static GameObject[] Shapes(string tag)
		{
			// FindGameObjectsWithTag returns only active scene objects; the collider filter drops
			// those whose Collider2D was destroyed.
			return GameObject.FindGameObjectsWithTag(tag).Where(g => g.GetComponent<Collider2D>() != null).ToArray();
		}

		static bool Same(GameObject[] a, GameObject[] b)
		{
			// Order counts, so (a, b) and (b, a) differ; both lists are built in scene order, so a
			// lasting pair still matches.
			return ReferenceEquals(a[0], b[0]) && ReferenceEquals(a[1], b[1]);
		}

		static void Report(string message, GameObject[] pair)
		{
			// The implicit bool skips destroyed objects; each side's Collision2D names the other.
			if (pair[0]) pair[0].SendMessage(message, new Collision2D(pair[1]));
			if (pair[1]) pair[1].SendMessage(message, new Collision2D(pair[0]));
		}

		/// <summary>The level in play, each enabled canvas with its texts and buttons, the shapes and the banner.</summary>
		public static string Screen()
		{
			StringBuilder screen = new StringBuilder();
			GameObject master = GameObject.FindWithTag("gameMaster");
			if (master != null)
			{
				levelGenerator generator = master.GetComponent<levelGenerator>();
				// The level line is skipped on the level selection, which has no gameMaster.
				screen.AppendLine("level " + generator.levelID + ", glass " + generator.glasImSpiel.name);
			}
			foreach (GameObject g in Host.objects)
			{
				Canvas canvas = g.GetComponent<Canvas>();
				// Disabled canvases and inactive objects are skipped, and a nested canvas gets its
				// own section.
				if (canvas == null || !canvas.enabled || !g.activeInHierarchy) continue;
				screen.AppendLine("[" + g.name + "]");
				Describe(g.transform, screen);
			}
			if (master != null)
			{
				// Counts active scene objects with a collider per tag, giving entries such as
				// "Kugel_RED 14".
				IEnumerable<string> shapes = Host.objects.Where(g => g.GetComponent<Collider2D>() != null && g.activeInHierarchy)
					.GroupBy(g => g.tag).Select(group => group.Key + " " + group.Count());
				screen.AppendLine("shapes: " + string.Join(", ", shapes));
				BannerView banner = master.GetComponent<gameMaster>().bannerView;
				// A null bannerView reads as hidden.
				screen.AppendLine("banner: " + (banner != null && banner.IsShown ? "shown" : "hidden"));
			}
			return screen.ToString();
		}

		static void Describe(Transform parent, StringBuilder screen)
		{
			// Only direct children are listed; a button's own children appear through Label.
			foreach (Transform t in parent)
			{
				GameObject g = t.gameObject;
				Button button = g.GetComponent<Button>();
				Toggle toggle = g.GetComponent<Toggle>();
				Text text = g.GetComponent<Text>();
				// Children with their own canvas are skipped, because the outer loop prints them.
				if (!g.activeInHierarchy || g.GetComponent<Canvas>() != null) continue;
				// A button without a visible image falls through to the toggle and text checks.
				if (button != null && Visible(button))
					screen.AppendLine("  " + g.name + ":" + Label(t) + (button.enabled && button.interactable ? "" : " (locked)"));
				else if (toggle != null)
					screen.AppendLine("  " + g.name + ": " + (toggle.isOn ? "on" : "off"));
				else if (text != null)
					screen.AppendLine("  " + g.name + ": " + text.text);
			}
		}

		/// <summary>A button's texts, and its stars as * for lit and - for not.</summary>
		static string Label(Transform button)
		{
			StringBuilder label = new StringBuilder();
			string stars = "";
			foreach (Transform t in button)
			{
				Text text = t.GetComponent<Text>();
				Image star = t.GetComponent<Image>();
				if (text != null) label.Append(" " + text.text);
				// Each star child adds * or -, so three lit stars of five read ***--, appended
				// after the texts.
				if (star != null) stars += star.color.Equals(Scenes.StarOn) ? "*" : "-";
			}
			if (stars != "") label.Append(" " + stars);
			return label.ToString();
		}
	}
}
