using System;
using System.IO;
using UnityEngine;

// dotnet run --project player [-- DIR]: starts at build index 0 and reads one command a line.
var player = new Player(args.Length > 0 ? args[0] : "player-data");
// Only what show and rows ask for goes to standard output, not what the scripts write to the console.
TextWriter output = Console.Out;
Console.SetOut(TextWriter.Null);
Engine.ExceptionHandler = e => Console.Error.WriteLine(e.GetType().Name + ": " + e.Message.Replace('\n', ' '));
player.Start();
// Quit is checked before each read, so the start ends as soon as the app quits.
for (string line; !player.Quit && (line = Console.ReadLine()) != null;)
{
    string shown = player.Execute(line);
    if (shown != null)
        output.WriteLine(shown);
}
