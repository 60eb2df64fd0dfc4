using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads Easteregg3 by name; that scene must be in the build settings.
/// </summary>
public class Easteregg3 : MonoBehaviour
{
    // Function to load a new scene
    public void LoadScene()
    {
        //load another scene named Easteregg3
        SceneManager.LoadScene("Easteregg3");
    }
}
