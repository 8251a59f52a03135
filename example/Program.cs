using System;
using UnityEngine;

// Starts at the start screen, or at the scene named on the command line.
Scenes.Register();
return Player.Run(args.Length > 0 ? args[0] : "StartScreen", Console.In, Console.Out);
