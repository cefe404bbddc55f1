using UnityEngine;

/// <summary>
/// The main menu's settings canvas.
/// </summary>
public class SettingsCanvasScript : MonoBehaviour
{
    public bool SettingsAreOpen = false;
}
