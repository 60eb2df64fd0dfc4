using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads Scene2AfterWir by name; that scene must be in the build settings.
/// </summary>
public class bruh : MonoBehaviour
{
    // Function to load a new scene
    public void LoadScene()
    {
        //load another scene named Scene2AfterWir
        SceneManager.LoadScene("Scene2AfterWir");
    }
}
