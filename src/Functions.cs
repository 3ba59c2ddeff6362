using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Holds a private static helper that wipes every PlayerPrefs key.
/// </summary>
public static class Functions
{
    static void DeleteAllPrefs()
    {
        PlayerPrefs.DeleteAll();
    }
}
