using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The scene name must match a scene added to the build settings, or loading fails at runtime.
/// </summary>
public class Play : MonoBehaviour
{
    // Function to load a new scene
    public void LoadScene()
    {
        //load another scene named Cutscene
        SceneManager.LoadScene("Cutscene");
    }
}
