using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the example as a user would: a scene loaded afresh, typed lines, the printed screen.
/// The engine's state is global, so the tests run one at a time.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "scene-test-prefs.txt");
        File.Delete(PlayerPrefs.path);
    }

    protected static string Type(params string[] lines)
    {
        StringWriter screen = new StringWriter();
        foreach (string line in lines)
        {
            Program.Do(line, screen);
        }
        return screen.ToString();
    }

    protected static GameObject Find(string name)
    {
        return Engine.Find(name);
    }

    protected static string TextOf(string name)
    {
        return TextOf(Find(name));
    }

    protected static string TextOf(GameObject gameObject)
    {
        return gameObject.GetComponent<Text>().text;
    }

    protected static string Number(float value)
    {
        return value.ToString(CultureInfo.InvariantCulture);
    }
}
