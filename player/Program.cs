// The start: does the engine's host part. It registers the scenes and assets, loads MenuScene and
// reads one command a line from standard input until it ends.
using System;
using UnityEngine;

Scenes.Register();
Application.LoadLevel("MenuScene");
EngineHost.Frame();
EngineHost.Frame();
string line;
while ((line = Console.ReadLine()) != null)
{
    try { Commands.Run(line); }
    catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) { Console.WriteLine("? " + e.Message); }
}
