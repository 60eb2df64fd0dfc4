using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Returns to the WIR_FIGHT scene, which restarts that fight with fresh stats.
/// </summary>
public class goback : MonoBehaviour
{
    // Function to load a new scene
    public void LoadScene()
    {
        //load another scene named WIR_FIGHT
        SceneManager.LoadScene("WIR_FIGHT");
    }
}
