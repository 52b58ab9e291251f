// The start: plays the Unity player's part and no more. It builds the scenes in code (Scenes.cs),
// runs frames and passes typed input on to the acting client.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Mirror;
using TMPro;
using Turnbased;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static partial class Host
{
	/// <summary>
	/// One copy of the lobby scene, with the player that its NetworkManager spawned.
	/// </summary>
	public class Client
	{
		public GameObject lobby;
		public UILobby ui;
		public NetworkManager network;
		public Player player => network.player ? network.player.GetComponent<Player>() : null;
	}

	public static List<Client> clients = new List<Client>();
	public static Client acting;
	static Card hovered;

	public static void Main(string[] args)
	{
		Boot();
		string line;
		while ((line = Console.ReadLine()) != null) Run(line);
	}

	/// <summary>
	/// The server's objects once, the table's builder, and the first client.
	/// </summary>
	public static void Boot()
	{
		EngineLoop.Reset();
		clients.Clear();
		hovered = null;
		new GameObject("MatchMaker").AddComponent<MatchMaker>();
		new GameObject("Data").AddComponent<Data>();
		BuildPrefabs();
		SceneManager.builders[2] = BuildTable;
		AddClient();
		EngineLoop.Run(1.5f);
	}

	/// <summary>
	/// Runs one typed command, then 1.5 s of frames.
	/// </summary>
	public static void Run(string line)
	{
		string[] words = line.Trim().Split(' ', 3);
		string arg = words.Length > 1 ? words[1] : "";
		try
		{
			switch (words[0])
			{
				case "click": Click(arg); break;
				case "type": TypeInto(arg, words.Length > 2 ? words[2] : ""); break;
				case "hover": Hover(arg); break;
				case "client": AddClient(); break;
				case "as": Act(clients[int.Parse(arg) - 1]); break;
				case "quit": Quit(); break;
				case "wait": EngineLoop.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
				case "show": Console.Write(Show()); break;
				case "": break;
				default: Console.WriteLine("Unknown command: " + words[0]); break;
			}
		}
		catch (Exception e)
		{
			Console.Error.WriteLine(e.InnerException ?? e);
		}
		EngineLoop.Run(1.5f);
	}

	public static void Act(Client client)
	{
		acting = client;
		UILobby.instance = client.ui;
		Player.localPlayer = client.player;
	}

	/// <summary>
	/// Presses a shown button. The table is one copy that every client shares, where each client
	/// has its own; so only the acting player's listeners run, as only they act on its own copy.
	/// </summary>
	static void Click(string name)
	{
		Button button = Find(name)?.GetComponent<Button>();
		if (!button || !button.interactable)
		{
			Console.WriteLine(name + " cannot be pressed");
			return;
		}
		foreach (Delegate call in button.onClick.calls.ToArray())
		{
			if (!(call.Target is Player player) || player == Player.localPlayer) call.DynamicInvoke();
		}
	}

	/// <summary>
	/// Types into a shown field and presses Enter: onEndEdit while Submit is down.
	/// </summary>
	static void TypeInto(string name, string text)
	{
		GameObject field = Find(name);
		Selectable selectable = field?.GetComponent<Selectable>();
		if (!selectable || !selectable.interactable || selectable is Button)
		{
			Console.WriteLine(name + " cannot be typed into");
			return;
		}
		Input.buttonDown = "Submit";
		try
		{
			if (selectable is InputField input)
			{
				input.text = text;
				input.onEndEdit.Invoke(text);
			}
			else
			{
				var tmpInput = (TMP_InputField)selectable;
				tmpInput.text = text;
				tmpInput.onEndEdit.Invoke(text);
			}
		}
		finally
		{
			Input.buttonDown = null;
		}
	}

	static void Hover(string name)
	{
		if (hovered) hovered.MouseExit();
		hovered = Find(name)?.GetComponent<Card>();
		if (hovered) hovered.MouseOver();
		else Console.WriteLine(name + " is no card on the table");
	}

	/// <summary>
	/// The acting client closes: its player stops on the client and the server, and its objects go.
	/// </summary>
	static void Quit()
	{
		Player player = acting.player;
		if (player)
		{
			player.OnStopClient();
			player.OnStopServer();
			Object.Destroy(player.gameObject);
		}
		Object.Destroy(acting.lobby);
	}

	/// <summary>
	/// The acting client's screen: its lobby, and while its player is in a game (its canvas is on),
	/// that canvas and the table.
	/// </summary>
	static IEnumerable<Transform> Screens()
	{
		yield return acting.lobby.transform;
		Player player = acting.player;
		if (!player || !player.canvas.activeSelf) yield break;
		yield return player.canvas.transform;
		TableInit table = Object.FindObjectOfType<TableInit>();
		if (table) yield return table.transform;
	}

	/// <summary>
	/// The objects that are shown: active and under no disabled canvas, each with its depth.
	/// </summary>
	static IEnumerable<(GameObject g, int depth)> Shown(Transform t, int depth)
	{
		Canvas canvas = t.GetComponent<Canvas>();
		if (!t.gameObject || !t.gameObject.activeSelf || (canvas && !canvas.enabled)) yield break;
		yield return (t.gameObject, depth);
		foreach (Transform child in t)
		{
			foreach (var shown in Shown(child, depth + 1)) yield return shown;
		}
	}

	static IEnumerable<(GameObject g, int depth)> Shown() => Screens().SelectMany(t => Shown(t, 0));

	static GameObject Find(string name) => Shown().Select(s => s.g).FirstOrDefault(g => g.name == name);

	/// <summary>
	/// Each shown object that holds something or has children, indented, with its text, its
	/// image's sprite, and whether it can be pressed or typed into.
	/// </summary>
	public static string Show()
	{
		var screen = new StringBuilder();
		foreach (var (g, depth) in Shown())
		{
			string text = g.GetComponent<Text>()?.text ?? g.GetComponent<TextMeshProUGUI>()?.text ?? g.GetComponent<TMP_InputField>()?.text;
			Sprite sprite = g.GetComponent<Image>()?.sprite;
			Selectable selectable = g.GetComponent<Selectable>();
			string details = (text != null ? " \"" + text.Replace("\n", " ") + "\"" : "")
				+ (sprite ? " <" + sprite.name + ">" : "")
				+ (!selectable ? "" : !selectable.interactable ? " [locked]" : selectable is Button ? " [button]" : " [field]");
			if (details != "" || g.transform.childCount > 0) screen.Append(new string(' ', depth * 2) + g.name + details + "\n");
		}
		return screen.ToString();
	}
}
