/*
 * Loads levels by their index in levels and keeps the next index in PlayerPrefs under "level", 0
 * when nothing is saved. A finished-level event advances, wraps, saves, then loads.
 * DontDestroyOnLoad keeps the launcher alive across loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Aya.Events;

/// <summary>
/// Kept across scene loads; the saved level is the one to play next.
/// </summary>
public class GameLauncher : MonoListener
{
    public static GameLauncher instance;

    public string[] levels = { "Level1", "Level2" };
    int currentLevel;

    void Awake()
    {
        base.Awake();
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void LoadSavedLevel()
    {
        LoadLevel(PlayerPrefs.GetInt("level", 0));
    }

    void LoadLevel(int level)
    {
        currentLevel = level;
        SceneManager.LoadScene(levels[level]);
    }

    [Listen(GameEvent.传送完成)]
    void OnLevelFinished()
    {
        // With two levels, finishing index 1 gives (1 + 1) % 2 = 0, back to the first.
        var next = (currentLevel + 1) % levels.Length;
        PlayerPrefs.SetInt("level", next);
        LoadLevel(next);
    }
}
