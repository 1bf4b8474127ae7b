// The example's command line: cartridge, mode and the key script.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds one run's settings. The field initializers are the defaults for any flag left out, and
/// Parse fills the rest from the command line.
/// </summary>
public class Options
{
	public GameManager.GameModeCartridge cartridge = GameManager.GameModeCartridge.MS;
	public string mode = "Adventure";
	public int character;
	public int players = 1;
	public int frames = 600;
	/// <summary>
	/// Host.Run prints a status line on each frame that is a multiple of this; zero or less prints
	/// only the closing one.
	/// </summary>
	public int every = 50;
	public int seed = 1;
	/// <summary>Held keys: from frame, to frame (inclusive), keys.</summary>
	public List<KeyValuePair<int[], KeyCode[]>> keys = new List<KeyValuePair<int[], KeyCode[]>>();
	/// <summary>The mouse's screen position from a frame on.</summary>
	public List<KeyValuePair<int, Vector3>> mouse = new List<KeyValuePair<int, Vector3>>();
	/// <summary>Text typed at a frame.</summary>
	public List<KeyValuePair<int, string>> type = new List<KeyValuePair<int, string>>();
	/// <summary>The buttons clicked (by name) at a frame.</summary>
	public List<KeyValuePair<int, string>> clicks = new List<KeyValuePair<int, string>>();
	/// <summary>Held lobby pad controls: from frame, to frame (inclusive), pad and control ("Pad1", "DPadRight"; "Unplug" detaches the pad).</summary>
	public List<KeyValuePair<int[], string[]>> pads = new List<KeyValuePair<int[], string[]>>();

	/// <summary>The cartridges whose heroes the Survival, UpWell and PlatformLeap scenes' top-down camera follows; Adventure
	/// and BeatYourScore are played where GameManager.GameModeType names the pair.</summary>
	static readonly string[] Heroes2D = { "MS", "GB", "US", "XT", "DT" };

	public static Options Parse(string[] args)
	{
		Options o = new Options();
		// The first two arguments are positional (cartridge, then mode); everything after them
		// comes in flag-and-value pairs.
		if (args.Length < 2) throw new ArgumentException("cartridge and mode are required");
		try
		{
			// The cartridge name is matched without regard to case, and Enum.Parse's error is
			// rewrapped with a clearer message.
			o.cartridge = (GameManager.GameModeCartridge)Enum.Parse(typeof(GameManager.GameModeCartridge), args[0], true);
		}
		catch (ArgumentException) { throw new ArgumentException("unknown cartridge " + args[0]); }
		o.mode = args[1];
		// Unlike the cartridge, the mode name must match exactly, case included.
		if (Array.IndexOf(new[] { "Adventure", "BeatYourScore", "Survival", "UpWell", "PlatformLeap" }, o.mode) < 0) throw new ArgumentException("unknown mode " + o.mode);
		for (int i = 2; i < args.Length; i++)
		{
			if (i + 1 >= args.Length) throw new ArgumentException("missing value for " + args[i]);
			// The pre-increment consumes the value, so args[i - 1] is the flag. For "MS Adventure
			// --frames 100", i = 2 reads value "100" and switches on "--frames".
			string value = args[++i];
			switch (args[i - 1])
			{
				case "--character": o.character = int.Parse(value); break;
				case "--players": o.players = int.Parse(value); break;
				case "--frames": o.frames = int.Parse(value); break;
				case "--every": o.every = int.Parse(value); break;
				case "--seed": o.seed = int.Parse(value); break;
				// Repeated --keys flags accumulate. Their pad tokens land in o.pads rather than in
				// the key list.
				case "--keys": o.keys.AddRange(ParseKeys(value, o.pads)); break;
				case "--mouse":
					foreach (string part in value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
					{
						// Splitting on both separators yields frame, x, y. For "10:320,240", the
						// mouse moves to (320, 240) at frame 10. Invariant culture makes '.' the
						// decimal point.
						string[] p = part.Split(':', ',');
						if (p.Length != 3) throw new ArgumentException("bad mouse entry " + part);
						o.mouse.Add(new KeyValuePair<int, Vector3>(int.Parse(p[0]), new Vector3(float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(p[2], System.Globalization.CultureInfo.InvariantCulture), 0)));
					}
					break;
				case "--type":
					foreach (string part in value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
					{
						// Only the first colon separates the frame, so "5:a:b" types "a:b" at
						// frame 5.
						int colon = part.IndexOf(':');
						if (colon < 0) throw new ArgumentException("bad type entry " + part);
						o.type.Add(new KeyValuePair<int, string>(int.Parse(part.Substring(0, colon)), part.Substring(colon + 1)));
					}
					break;
				case "--click":
					foreach (string part in value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
					{
						string[] p = part.Split(':');
						if (p.Length != 2) throw new ArgumentException("bad click entry " + part);
						o.clicks.Add(new KeyValuePair<int, string>(int.Parse(p[0]), p[1].Trim()));
					}
					break;
				default: throw new ArgumentException("unknown option " + args[i - 1]);
			}
		}
		GameManager.GameModeType type;
		// Adventure and BeatYourScore need a GameModeType named cartridge plus mode, such as
		// "MSAdventure". The other modes need a cartridge listed in Heroes2D. This runs after the
		// flags, so flag errors surface first.
		if ((o.mode == "Adventure" || o.mode == "BeatYourScore") ? !Enum.TryParse(o.cartridge + o.mode, out type) : Array.IndexOf(Heroes2D, o.cartridge.ToString()) < 0)
			throw new ArgumentException("no " + o.mode + " mode for " + o.cartridge);
		return o;
	}

	/// <summary>"FROM-TO:Key+Key;..." (a single frame "N:Key" too); key names are UnityEngine.KeyCode's, a pad's "Pad1.Control" (InControl.InputControlType's, or Unplug) go to pads.</summary>
	public static List<KeyValuePair<int[], KeyCode[]>> ParseKeys(string script, List<KeyValuePair<int[], string[]>> pads = null)
	{
		List<KeyValuePair<int[], KeyCode[]>> list = new List<KeyValuePair<int[], KeyCode[]>>();
		foreach (string part in script.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
		{
			string[] p = part.Split(':');
			if (p.Length != 2) throw new ArgumentException("bad key script entry " + part);
			string[] range = p[0].Split('-');
			int from = int.Parse(range[0]);
			// "5:Space" gives the range 5 to 5; "10-20:A+LeftArrow" holds both keys from frame 10
			// through 20.
			int to = range.Length > 1 ? int.Parse(range[1]) : from;
			List<KeyCode> codes = new List<KeyCode>();
			foreach (string k in p[1].Split('+'))
			{
				KeyCode code;
				InControl.InputControlType control;
				string[] pad = k.Trim().Split('.');
				// A token counts as a pad control only when a pads list is passed and it splits
				// into exactly two parts around a dot, e.g. "Pad1.DPadRight". The pad name is not
				// checked here, since Host matches it against attached devices.
				if (pads != null && pad.Length == 2 && (pad[1] == "Unplug" || Enum.TryParse(pad[1], out control))) { pads.Add(new KeyValuePair<int[], string[]>(new[] { from, to }, pad)); continue; }
				// Key names ignore case, while the control names above must match exactly.
				if (!Enum.TryParse(k.Trim(), true, out code)) throw new ArgumentException("unknown key " + k);
				codes.Add(code);
			}
			// An entry whose tokens were all pad controls still adds a range with no keys.
			list.Add(new KeyValuePair<int[], KeyCode[]>(new[] { from, to }, codes.ToArray()));
		}
		return list;
	}
}
