// The start: example [scene] [seed]. Loads the scene (Menu by default), then plays one command a line from
// standard input and shows the screen after each, until the input ends or the game quits.
using System;
using UnityEngine;

if (args.Length > 1) UnityEngine.Random.InitState(int.Parse(args[1]));
Host.Start(args.Length > 0 ? args[0] : "Menu");
Host.Show();
for (string line; !Engine.HasQuit && (line = Console.ReadLine()) != null;)
{
    if (Host.Run(line)) Host.Show();
    else Console.WriteLine("commands: " + Host.Commands);
}
