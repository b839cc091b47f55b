// The start: runs the frames and takes the player's lines from standard input, then prints what the screen shows.
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public static partial class Game
{
	// how long the game runs after a click or a key
	const float StepSeconds = .1f;
	/// <summary>
	/// Screen sorts its output by each kind's position in this array, so texts come first and
	/// sounds last.
	/// </summary>
	static readonly string[] Kinds = { "texts", "buttons", "images", "videos", "character", "belt", "meter", "animations", "music", "sounds" };

	static void Main(string[] args)
	{
		// With an argument, Boot opens the demo scene for that app name; with none, it opens the
		// splash scene.
		Boot(args.Length > 0 ? args[0] : null);
		Console.WriteLine(Screen());
		// Reads until standard input ends; blank lines are skipped and print nothing.
		for (string line; (line = Console.ReadLine()) != null;)
		{
			if (line.Trim() != "")
			{
				Console.WriteLine("> " + line.Trim());
				Console.WriteLine(Do(line.Trim()));
			}
		}
		// Unity saves the preferences when the player quits
		PlayerPrefs.Save();
	}

	// A button's name clicks it, `key NAME` presses a key for a frame, `wait SECONDS` runs the frames.
	public static string Do(string line)
	{
		// Splits into at most two words, so `wait 2.5` yields the seconds; button names are
		// matched against the whole line, not these words.
		var words = line.Split(' ', 2);
		string said = "";
		// Invariant culture makes `wait 0.5` parse with a dot on any machine; an unparsable number
		// falls through to the button search and is reported as no such button.
		if (words[0] == "wait" && words.Length > 1 && float.TryParse(words[1], CultureInfo.InvariantCulture, out float seconds))
			PlayMode.Run(seconds);
		else if (words[0] == "key" && words.Length > 1 && Enum.TryParse(words[1], true, out KeyCode key))
		{
			// PressKey runs one frame with the key down, then StepSeconds more frames let the game
			// react.
			PlayMode.PressKey(key);
			PlayMode.Run(StepSeconds);
		}
		else
		{
			// Names match case-insensitively among shown buttons only; several may share a name,
			// and the first interactable one is the one clicked.
			var named = Shown().Select(go => go.GetComponent<Button>()).Where(button => button && button.gameObject.name.Equals(line, StringComparison.OrdinalIgnoreCase)).ToList();
			var button = named.FirstOrDefault(each => each.interactable);
			if (button)
			{
				button.Click();
				PlayMode.Run(StepSeconds);
			}
			else
				said = named.Count > 0 ? line + " can't be clicked\n" : "no " + line + " on the screen; try a button's name, key NAME or wait SECONDS\n";
		}
		// Any message goes ahead of the screen text.
		return said + Screen();
	}

	/// <summary>
	/// Only active objects of the loaded scene that no animation has moved off the screen.
	/// </summary>
	static IEnumerable<GameObject> Shown() => PlayMode.Objects.Where(go => go.onScreen);

	// What the screen shows, a line for each kind of thing.
	public static string Screen()
	{
		var state = scr_GameState.m_instance;
		var lines = new Dictionary<string, List<string>>();
		// Creates each kind's list on its first use.
		void Show(string kind, string what) => (lines.TryGetValue(kind, out var list) ? list : lines[kind] = new List<string>()).Add(what);
		// Bags and meter segments are left out here and summed up as the belt and meter lines
		// below; with no game state every shown object counts.
		foreach (var go in Shown().Where(go => !state || !Within(go, state.LuggageHolder) && !Within(go, state.ProgressMeter)))
		{
			var button = go.GetComponent<Button>();
			var image = go.GetComponent<Image>();
			var animator = go.GetComponent<Animator>();
			if (go.tag == "Player")
				Show("character", go.name + " (" + (image.color == Color.white ? "white" : "grey") + ")" + (animator.state == null ? "" : " " + animator.state));
			else if (animator && animator.state != null)
				Show("animations", go.name + " " + animator.state);
			if (button)
				Show("buttons", "[" + go.name + (button.interactable ? "]" : ": can't click]"));
			if (image && image.sprite)
				Show("images", go.name + ": " + image.sprite.name);
			if (go.GetComponent<Text>() is Text text && text.text != "")
				Show("texts", go.name + ": " + text.text.Replace("\n", " "));
			if (go.GetComponent<GUIText>() is GUIText guiText)
				Show("texts", guiText.text);
			if (go.GetComponent<Slider>() is Slider slider)
				Show("texts", go.name + ": " + slider.value.ToString("F2", CultureInfo.InvariantCulture));
			if (go.GetComponent<VideoPlayer>() is VideoPlayer video && video.isPlaying)
				Show("videos", go.name);
			if (go.GetComponent<AudioSource>() is AudioSource source)
			{
				// Sounds played since the last screen are listed and then cleared, so each one is
				// reported once.
				source.sounded.ForEach(clip => Show("sounds", clip.name));
				source.sounded.Clear();
			}
		}
		// Needs at least six bags and the game object on screen; slot 5 is the one under the
		// scanner, and an empty slot shows "-".
		if (state && state.Luggage.Count > 5 && Shown().Contains(state.gameObject))
		{
			string Item(GameObject bag) => bag ? bag.transform.GetChild(0).GetComponent<Image>().sprite.name : "-";
			Show("belt", string.Join(" | ", state.Luggage.Take(6).Select(Item)));
			Show("belt", "under the scanner: " + Item(state.Luggage[5]));
		}
		if (state && state.ProgressMeter.activeInHierarchy)
			Show("meter", Enumerable.Range(0, 14).Count(i => state.ProgressMeter.transform.GetChild(i).gameObject.activeSelf) + "/14 lit");
		var music = scr_AudioManager.m_instance ? scr_AudioManager.m_instance.m_bgmSource : null;
		if (music && music.isPlaying)
			Show("music", music.clip.name + " at " + music.volume.ToString(CultureInfo.InvariantCulture) + (music.mute ? ", muted" : ""));
		// Belt entries are joined with semicolons because each one already contains " | ".
		return string.Join("\n", lines.OrderBy(kind => Array.IndexOf(Kinds, kind.Key)).Select(kind => kind.Key + ": " + string.Join(kind.Key == "belt" ? "; " : ", ", kind.Value)));
	}

	/// <summary>
	/// Walks up the parents: true when go is root or any ancestor of go is.
	/// </summary>
	static bool Within(GameObject go, GameObject root) => go == root || go.transform.parent && Within(go.transform.parent.gameObject, root);
}
