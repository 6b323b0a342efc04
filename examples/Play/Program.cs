// The start: does the engine's part and no more. It registers the build list, keeps progress in
// progress.txt in the working folder, opens the main menu and reads commands from standard input.
using System;
using UnityEngine;

Engine.Echo = true;
PlayerPrefs.File = "progress.txt";
Scenes.Register();
Engine.LoadScene(0);
Engine.Frame();
Engine.RunConsole(Console.In, Console.Out);
