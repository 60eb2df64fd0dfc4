using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads Easteregg2 by name; that scene must be in the build settings.
/// </summary>
public class Easteregg2 : MonoBehaviour
{
    // Function to load a new scene
    public void LoadScene()
    {
        //load another scene named Easteregg2
        SceneManager.LoadScene("Easteregg2");
    }
}
