using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads Easteregg1 by name; that scene must be in the build settings.
/// </summary>
public class Easteregg1 : MonoBehaviour
{
    // Function to load a new scene
    public void LoadScene()
    {
        //load another scene named Easteregg1
        SceneManager.LoadScene("Easteregg1");
    }
}
