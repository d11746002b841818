// Does Unity's part: starts the named components through the engine stand-in, then runs the commands read on stdin.
using System;
using UnityEngine.StandIn;

static class Program
{
	static int Main(string[] args)
	{
		if (args.Length == 0) { Console.Error.WriteLine("usage: dotnet run --project host -- <StartComponent>..."); return 2; }
		// GAME_SERVER is set only when it is unset or empty, so a value given from outside wins
		// over the server started here.
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER")))
			Environment.SetEnvironmentVariable("GAME_SERVER", GameServer.Server.Start());
		// The reset comes before the header hook is set and any component starts; then half a
		// second of loop time runs before the first stdin command is read.
		Loop.Reset();
		Loop.ShowHeader = ViewHeader;
		foreach (string name in args) Loop.Start(name);
		Loop.Run(0.5f);
		string line;
		// Reading stops at end of input or once the loop reports a quit request; either way Main
		// returns 0.
		while (!Loop.QuitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			// Only the first space splits, so "type name some text" gives cmd "type" and arg "name
			// some text"; the "type" case splits that again into the field name and its text.
			string[] words = line.Split(' ', 2);
			string cmd = words[0], arg = words.Length > 1 ? words[1].Trim() : "";
			try
			{
				switch (cmd)
				{
					// The invariant culture makes "0.5" parse the same on any locale; a bad number
					// throws and the catch prints "error: " with its message.
					case "wait": Loop.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); Console.WriteLine("waited " + arg + "s"); break;
					case "click": Console.WriteLine(Loop.Click(arg) ? "clicked " + arg : "cannot click " + arg + " (no active object, or input blocked)"); break;
					case "down": Console.WriteLine(Loop.Down(arg) ? "down on " + arg : "no active object " + arg); break;
					case "enter": Console.WriteLine(Loop.Enter(arg) ? "entered " + arg : "no active object " + arg); break;
					case "up": Loop.Up(); Console.WriteLine("up"); break;
					case "pause": Loop.Pause(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); Console.WriteLine("back after " + arg + "s in the background"); break;
					case "key": Loop.Key(arg); Console.WriteLine("key " + arg); break;
					case "gui": Console.WriteLine(Loop.Gui(arg) ? "pressed GUI button " + arg : "no GUI button " + arg); break;
					case "guitext": Loop.GuiText(arg); Console.WriteLine("gui text set"); break;
					case "guivalue": Loop.GuiValue(arg); Console.WriteLine("gui value set"); break;
					case "type":
						string[] target = arg.Split(' ', 2);
						Console.WriteLine(Loop.Type(target[0], target.Length > 1 ? target[1] : "") ? "typed into " + target[0] : "no input field " + target[0]);
						break;
					// " -> " and the result are added only when Call returns a non-null value.
					case "call": Console.WriteLine("called " + arg + (Loop.Call(arg) is object r ? " -> " + r : "")); break;
					case "show": Console.Write(Loop.Show()); break;
					case "quit": return 0;
					default: Console.WriteLine("unknown command " + cmd + " (wait, click, down, enter, up, pause, key, gui, guitext, guivalue, type, call, show, quit)"); break;
				}
			}
			catch (Exception e) { Console.WriteLine("error: " + e.Message); }
		}
		return 0;
	}

	// For "show": the UI frame's current screen and open dialogs.
	static string ViewHeader()
	{
		SYVORIX.UIFrame.AY_ViewManager m = SYVORIX.UIFrame.AY_ViewManager.main;
		// With no view manager or no current screen the header is null.
		if (m == null || m.GetCurrScreen() == null) return null;
		return "screen: " + m.GetCurrScreen().viewName + "\ndialogs: " + string.Join(", ", m.openDialogs);
	}
}
