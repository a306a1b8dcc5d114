using System;
using UnityEngine.SceneManagement;

// The start: the engine's part. Builds the scenes, loads the Menu, then runs the commands typed in.
Scenes.Register();
SceneManager.LoadScene(0);
for (string line; (line = Console.ReadLine()) != null;)
{
    string answer = Host.Do(line);
    if (answer != "") Console.WriteLine(answer);
}
