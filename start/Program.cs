// The start: a console host that does the engine's and the device's part. It registers the scenes,
// loads the loading scene (which opens the main menu) and runs frames while it reads typed commands.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Program
{
	const float FrameTime = 1f / 60f;

	public static int Main(string[] args)
	{
		Start();
		var lines = new BlockingCollection<string>();
		var reader = new Thread(() => {
			string line;
			while ((line = Console.ReadLine()) != null)
				lines.Add(line);
			lines.CompleteAdding();
		});
		reader.IsBackground = true;
		reader.Start();
		while (!EngineHost.QuitRequested) {
			string command;
			if (lines.TryTake(out command)) {
				Execute(command, true);
				continue;
			}
			if (lines.IsCompleted)
				break;
			Frame(true);
		}
		return 0;
	}

	/// <summary>
	/// Registers the scenes and loads the loading scene, as the engine does when the app opens.
	/// </summary>
	public static void Start()
	{
		Scenes.Register();
		Application.LoadLevel((int)ScenesId.LoadScene);
		EngineHost.Frame();
	}

	static readonly Stopwatch clock = new Stopwatch();
	static long frames;

	/// <summary>
	/// One frame; paced, it waits for the clock, and after a long stall it starts counting anew.
	/// </summary>
	static void Frame(bool pace)
	{
		EngineHost.Frame();
		if (!pace)
			return;
		if (!clock.IsRunning)
			clock.Start();
		frames++;
		var ahead = frames * FrameTime * 1000.0 - clock.Elapsed.TotalMilliseconds;
		if (ahead > 0) {
			Thread.Sleep((int)ahead);
		} else if (ahead < -250) {
			clock.Restart();
			frames = 0;
		}
	}

	static void Frames(int count, bool pace)
	{
		for (int i = 0; i < count && !EngineHost.QuitRequested; i++)
			Frame(pace);
	}

	/// <summary>
	/// Runs one typed command. pace keeps waits to the clock; tests run them as fast as they can.
	/// </summary>
	public static void Execute(string line, bool pace = false)
	{
		line = line.Trim();
		if (line.Length == 0 || EngineHost.QuitRequested)
			return;
		var parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		var rest = line.Substring(parts[0].Length).Trim();
		switch (parts[0]) {
		case "tap":
			Tap(parts[1], parts.Length > 2 ? int.Parse(parts[2]) : 1, pace);
			break;
		case "drag":
			Drag(parts.Skip(1).ToArray(), pace);
			break;
		case "key":
			KeyCode key;
			if (Enum.TryParse(parts[1], true, out key))
				EngineHost.PressKey(key);
			else
				Console.WriteLine("no key " + parts[1]);
			Frames(1, pace);
			break;
		case "type":
			var input = UnityEngine.Object.FindObjectsOfType<tk2dUITextInput>().FirstOrDefault(i => i.IsFocus);
			if (input == null)
				Console.WriteLine("no focused text input");
			else
				input.HostType(rest);
			Frames(1, pace);
			break;
		case "wait":
			Frames((int)Math.Round(Number(parts[1]) / FrameTime), pace);
			break;
		case "background":
			EngineHost.Pause(true);
			Frames(1, pace);
			EngineHost.Pause(false);
			Frames(1, pace);
			break;
		case "screen":
			Console.Write(Screen());
			break;
		case "repeat":
			var count = int.Parse(parts[1]);
			var commands = rest.Substring(parts[1].Length).Split(';');
			for (int i = 0; i < count; i++)
				foreach (var command in commands)
					Execute(command, pace);
			break;
		case "quit":
			Application.Quit();
			break;
		default:
			Console.WriteLine("unknown command: " + parts[0]);
			break;
		}
	}

	static float Number(string text)
	{
		return float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
	}

	static tk2dUIItem FindButton(string name, int n)
	{
		var items = EngineHost.AllGameObjects()
			.Where(g => (g.name == name || g.name == name + "(Clone)") && g.activeInHierarchy)
			.Select(g => g.GetComponent<tk2dUIItem>())
			.Where(i => i != null && i.enabled)
			.ToList();
		if (items.Count < n) {
			Console.WriteLine("no button " + name + (n > 1 ? " " + n : ""));
			return null;
		}
		return items[n - 1];
	}

	static Vector2 ScreenPoint(Vector3 world)
	{
		var camera = tk2dUIManager.Instance.GetUICameraForControl(null);
		return camera == null ? (Vector2)world : (Vector2)camera.WorldToScreenPoint(world);
	}

	static void Tap(string name, int n, bool pace)
	{
		var item = FindButton(name, n);
		if (item == null)
			return;
		var point = ScreenPoint(item.transform.position);
		tk2dUIManager.Instance.HostTouch(item, TouchPhase.Began, point);
		Frames(1, pace);
		tk2dUIManager.Instance.HostTouch(item, TouchPhase.Ended, point);
		// One frame more: a screen that the tap opened runs its Start at the next frame.
		Frames(2, pace);
	}

	/// <summary>
	/// One finger a NAME DX DY triple: the fingers press, move and let go together.
	/// </summary>
	static void Drag(string[] fingers, bool pace)
	{
		var items = new List<tk2dUIItem>();
		var starts = new List<Vector2>();
		var moves = new List<Vector2>();
		for (int f = 0; f + 2 < fingers.Length; f += 3) {
			var item = FindButton(fingers[f], 1);
			if (item == null)
				return;
			// The finger moves on the screen: a camera that follows the swimmer does not shorten it.
			var start = ScreenPoint(item.transform.position);
			items.Add(item);
			starts.Add(start);
			moves.Add(ScreenPoint(item.transform.position + new Vector3(Number(fingers[f + 1]), Number(fingers[f + 2]), 0f)) - start);
		}
		// 5 frames in all, within the 0.1 s in which a breaststroke's two hands must let go.
		const int steps = 3;
		for (int i = 0; i <= steps + 1; i++) {
			var phase = i == 0 ? TouchPhase.Began : i > steps ? TouchPhase.Ended : TouchPhase.Moved;
			for (int f = 0; f < items.Count; f++)
				tk2dUIManager.Instance.HostTouch(items[f], phase, starts[f] + moves[f] * Math.Min(i, steps) / steps);
			Frames(1, pace);
		}
	}

	/// <summary>
	/// What is on screen: each active text as shown, each active sprite's name, each progress
	/// bar's value, each active button's name and the open popups.
	/// </summary>
	public static string Screen()
	{
		var text = new StringBuilder();
		foreach (var go in EngineHost.AllGameObjects().Where(g => g.activeInHierarchy)) {
			var mesh = go.GetComponent<tk2dTextMesh>();
			if (mesh != null && !string.IsNullOrEmpty(mesh.FormattedText))
				text.AppendLine("text " + go.name + ": " + mesh.FormattedText.Replace("\n", " | "));
			var sprite = go.GetComponent<tk2dSprite>();
			if (sprite != null && !string.IsNullOrEmpty(sprite.CurrentSpriteName))
				text.AppendLine("sprite " + go.name + ": " + sprite.CurrentSpriteName);
			var bar = go.GetComponent<tk2dUIProgressBar>();
			if (bar != null)
				text.AppendLine("bar " + go.name + ": " + bar.Value.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
			var item = go.GetComponent<tk2dUIItem>();
			if (item != null && item.enabled)
				text.AppendLine("button " + go.name);
			if (go.GetComponent<PopUpBaseController>() != null)
				text.AppendLine("popup " + go.name);
		}
		return text.ToString();
	}
}
