// The example's host: does Unity's part (loads the first scene, lets the scene builders make each scene's
// objects as Unity would load them, feeds the script's keys, runs frames) and prints what happens.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Host
{
	public readonly Options options;
	int frame;

	Host(Options options) { this.options = options; }

	/// <summary>Empties the engine, registers the prefabs and scenes, and loads the first scene.</summary>
	public static Host Start(Options options)
	{
		Engine.Reset();
		UnityEngine.Random.InitState(options.seed);
		Host host = new Host(options);
		Prefabs.Register(options);
		if (options.character < 0 || options.character >= Prefabs.Characters(options.cartridge.ToString()).Length)
			throw new ArgumentException("no character " + options.character + " in " + options.cartridge);
		Scenes.Install(options);
		SceneManager.LoadScene(Scenes.FirstScene(options));
		// The co-op lobby's players: the keyboard first, then a pad each (--players 0 leaves joining to the script's keys).
		for (int i = 0; i < options.players; i++)
		{
			InControl.InputDevice pad = null;
			if (i > 0) { pad = new InControl.InputDevice("Pad" + i); InControl.InputManager.AttachDevice(pad); }
			PlayerManager.Instance.CreatePlayer(pad);
		}
		return host;
	}

	/// <summary>Runs one frame with the script's keys for it.</summary>
	public void Step()
	{
		frame++;
		HashSet<KeyCode> down = new HashSet<KeyCode>();
		foreach (KeyValuePair<int[], KeyCode[]> k in options.keys)
			if (frame >= k.Key[0] && frame <= k.Key[1]) foreach (KeyCode c in k.Value) down.Add(c);
		foreach (KeyValuePair<int[], KeyCode[]> k in options.keys)
			foreach (KeyCode c in k.Value) Engine.SetKey(c, down.Contains(c));
		foreach (KeyValuePair<int, Vector3> m in options.mouse)
			if (m.Key == frame) Engine.SetMouse(m.Value, -1, false);
		foreach (KeyValuePair<int, string> t in options.type)
			if (t.Key == frame) Engine.Type(t.Value);
		// The lobby pads: the released controls first, then the held ones (a D-pad's two sides share an axis); Unplug detaches the pad.
		foreach (bool press in new[] { false, true })
			foreach (KeyValuePair<int[], string[]> p in options.pads)
			{
				InControl.InputDevice pad = null;
				foreach (InControl.InputDevice d in InControl.InputManager.Devices) if (d.Name == p.Value[0]) pad = d;
				if (pad == null || press != (frame >= p.Key[0] && frame <= p.Key[1])) continue;
				if (p.Value[1] != "Unplug") pad.SetControl((InControl.InputControlType)Enum.Parse(typeof(InControl.InputControlType), p.Value[1]), press ? 1 : 0);
				else if (press) InControl.InputManager.DetachDevice(pad);
			}
		// A click reaches the named button inside the frame, as the pointer's would: only an active, interactable one runs its OnClick.
		foreach (KeyValuePair<int, string> c in options.clicks)
			if (c.Key == frame) Engine.Click(c.Value);
		Engine.Step();
	}

	public void Run(TextWriter output)
	{
		string scene = null;
		for (int i = 0; i < options.frames && !Application.quitRequested; i++)
		{
			Step();
			if (SceneManager.GetActiveScene().name != scene)
			{
				scene = SceneManager.GetActiveScene().name;
				output.WriteLine(StartUp());
			}
			if (options.every > 0 && frame % options.every == 0) output.WriteLine(Status());
		}
		output.WriteLine(Status());
	}

	public int Frame { get { return frame; } }

	/// <summary>What the GameManager's start-up set: ignored layer pairs, gravity, quality; and the managers alive.</summary>
	public string StartUp()
	{
		List<string> pairs2D = new List<string>(), pairs3D = new List<string>();
		for (int a = 0; a < 32; a++)
			for (int b = a; b < 32; b++)
			{
				if (Physics2D.GetIgnoreLayerCollision(a, b)) pairs2D.Add(a + "-" + b);
				if (Physics.GetIgnoreLayerCollision(a, b)) pairs3D.Add(a + "-" + b);
			}
		return "[frame " + frame + "] start-up in " + SceneManager.GetActiveScene().name
			+ ": Physics2D ignores " + pairs2D.Count + " layer pairs (" + string.Join(" ", pairs2D) + ")"
			+ "; Physics ignores " + pairs3D.Count + " (" + string.Join(" ", pairs3D) + ")"
			+ "; gravity " + Physics.gravity + "; quality level " + QualitySettings.GetQualityLevel()
			+ "; GameManager objects " + UnityEngine.Object.FindObjectsOfType<GameManager>().Length
			+ (GameManager.Instance != null ? " (Instance " + GameManager.Instance.GetInstanceID() + ")" : "")
			+ (PhotonNetwork.room != null ? "; room " + PhotonNetwork.room.name + " MQ=" + PhotonNetwork.room.customProperties["MQ"] + " MI=" + PhotonNetwork.room.customProperties["MI"]
				+ " C0=" + PhotonNetwork.room.customProperties["C0"] + " C1=" + PhotonNetwork.room.customProperties["C1"] : "")
			+ Systems.StartUp();
	}

	/// <summary>Scene, players, enemies, clock and the HUD texts on screen.</summary>
	public string Status()
	{
		StringBuilder s = new StringBuilder();
		s.Append("[frame ").Append(frame).Append("] scene=").Append(SceneManager.GetActiveScene().name);
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Player"))
		{
			PlayerController pc = go.GetComponent<PlayerController>();
			if (pc == null) continue;
			Vector3 p = go.transform.position;
			s.AppendFormat(" player={0}({1:0.00},{2:0.00},{3:0.00}) hp={4}/{5} lvl={6}", go.name, p.x, p.y, p.z, pc.health, pc.maxHealth, pc.currentLevel);
			if (pc.playerWeapon != null) s.Append(" ammo=").Append(pc.playerWeapon.CurrentAmmo);
			PlayerControllerBeatEmUpTopDownShooter dt = pc as PlayerControllerBeatEmUpTopDownShooter;
			if (dt != null) s.Append(" parachute=").Append(dt.parachuteClosed).Append(dt.isDashing ? " dashing" : "");
			if (pc.spriteRenderer != null && (!pc.spriteRenderer.enabled || pc.spriteRenderer.color != Color.white)) s.Append(" flashing");
		}
		if (CameraFollowMain.Instance != null) { Vector3 c = CameraFollowMain.Instance.transform.position; s.AppendFormat(" camera=({0:0.00},{1:0.00},{2:0.00})", c.x, c.y, c.z); if (Camera.main != null && Camera.main.orthographic) s.AppendFormat(" size={0:0.00}", Camera.main.orthographicSize); }
		s.Append(" gameManagers=").Append(UnityEngine.Object.FindObjectsOfType<GameManager>().Length);
		if (SettingsManager.Instance != null && GameManager.Instance != null) s.Append(" pad=").Append(SettingsManager.Instance.StatusPadCharacter);
		if (EnemyManagerr.Instance != null) s.Append(" enemiesLive=").Append(EnemyManagerr.Instance.enemiesLive).Append(" killed=").Append(EnemyManagerr.Instance.enemiesKilledPerScene).Append('/').Append(EnemyManagerr.Instance.enemiesKilledTotal);
		if (Timer.Instance != null) s.Append(" time=").Append(Timer.Instance.GetStringHoursStored()).Append(':').Append(Timer.Instance.GetStringMinutesStored()).Append(':').Append(Timer.Instance.GetStringSecondsStored());
		List<string> texts = new List<string>();
		foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
			if (!string.IsNullOrEmpty(t.text)) texts.Add(t.name + "=" + t.text.Replace("\n", " "));
		if (texts.Count > 0) s.Append(" hud[").Append(string.Join(", ", texts)).Append(']');
		foreach (InRoomChatGUI chat in UnityEngine.Object.FindObjectsOfType<InRoomChatGUI>()) if (chat.messages.Count > 0) s.Append(" chat[").Append(string.Join(", ", chat.messages)).Append(']');
		s.Append(PlatformScenes.Status());
		s.Append(Systems.Status());
		s.Append(TopDownScenes.Status());
		return s.ToString();
	}
}
