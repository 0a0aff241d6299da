// The start: it does the engine's part for the game on the stand-in in stubs/UnityEngine. It loads
// "title", then holds the typed keys for frames and prints what the screen would show.
using System;
using UnityEngine;

Scenes.Boot();
Console.WriteLine(Scenes.Screen());
for (string line; !Application.quit && (line = Console.ReadLine()) != null;)
{
    Console.WriteLine(Scenes.Run(line));
}
