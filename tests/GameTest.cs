using System.Globalization;
using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds its scene with the start's builders and drives it through the stand-in as the
// start does.
public abstract class GameTest
{
    static GameTest()
    {
        Scenes.Register();
    }

    protected GameTest()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Load("Level");
    }

    protected static void Load(string scene)
    {
        foreach (string button in new[] { "Left", "Right", "Up", "Down", "Jump" })
            Pad.Release(button);
        Time.timeScale = 1;
        // a long frame first, so that an earlier test's presses make no double press
        Engine.RunFrame(1);
        SceneManager.LoadScene(scene);
        Engine.RunFrame(Scenes.Frame);
    }

    protected static Player Pad { get { return ReInput.players.GetPlayer(0); } }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines)
            Program.Run(line);
    }

    protected static T Get<T>(string name)
    {
        return Program.Find(name).GetComponent<T>();
    }

    protected static bool[] ErasActive()
    {
        return new[] { "Past", "Present", "Future" }.Select(era => Program.Find(era).activeSelf).ToArray();
    }
}
