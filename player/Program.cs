using System;
using UnityEngine;

// dotnet run --project player [-- DIR]: starts at build index 0 and reads one command a line.
var player = new Player(args.Length > 0 ? args[0] : "player-data");
Engine.ExceptionHandler = e => Console.Error.WriteLine(e.GetType().Name + ": " + e.Message.Replace('\n', ' '));
player.Start();
for (string line = Console.ReadLine(); line != null && !player.Quit; line = Console.ReadLine())
{
    string output = player.Execute(line);
    if (output != null)
        Console.WriteLine(output);
}
