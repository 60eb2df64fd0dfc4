using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Quits the player build; in the editor Application.Quit does nothing, so only the log line shows
/// the click.
/// </summary>
public class Exit : MonoBehaviour
{
    // Function to exit the application
    public void ExitApplication()
    {
        Debug.Log("Exiting application...");
        
        // This will close the application
        Application.Quit();
    }
}
