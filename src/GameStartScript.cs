using UnityEngine;

/// <summary>
/// The game's start, placed in every scene: boots the game through ScreensManager.
/// </summary>
public class GameStartScript : MonoBehaviour
{
    void Start()
    {
        ScreensManager.Instance.Initialize();
    }
}
