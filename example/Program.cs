// The host's part, played by a short program: it starts the first scene, saves the chosen story (1 to 10)
// as StorySelected as the story menu would, loads the story scene (3) and runs the frame loop for 15 s with
// the joystick pushed forward, printing the state once a second.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

int story = args.Length > 0 ? int.Parse(args[0]) : 1;
Scenes.Start();
PlayerPrefs.SetInt("StorySelected", story - 1);
PlayerPrefs.Save();
SceneManager.LoadScene(3);
LevelManager level = GameObject.Find("GameManager").GetComponent<LevelManager>();
for (int frame = 1; frame <= 15 * 60; frame++)
{
    if (level)
        foreach (Transform p in level.Players)
            p.GetComponent<PlayerMovementControl>().AxisY = 0.5f;
    Engine.Frame();
    if (frame % 60 != 0)
        continue;
    string line = $"{frame / 60,2} s  story {story}";
    if (level)
    {
        Transform player = level.Players[PlayerPrefs.GetInt("Story" + story + "Player")];
        line += Shown(level.TimeContainer, "timer", level.timerText) + Shown(level.CollectionContainer, "rock", level.CollectionRockDetail)
            + Shown(level.CollectionContainer, "wood", level.CollectionWoodDetail) + Shown(level.HuntedContainer, "hunted", level.HuntDetail)
            + Shown(level.MedicineContainer, "medicine", level.MedicineText)
            + (player.gameObject.activeSelf ? $"  energy {level.EnergyLevel:F2}  player {player.position}" : "  tutorial shown");
    }
    if (SceneManager.loadedScene != 3)
        line += "  scene loaded: " + SceneManager.loadedScene;
    System.Console.WriteLine(line);
}

static string Shown(GameObject container, string label, Text text) => container.activeSelf ? $"  {label} {text.text}" : "";
