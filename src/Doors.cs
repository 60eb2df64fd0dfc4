/*
 * Loads the scene named by sceneName when the player interacts; an empty or null name does
 * nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Doors : MonoBehaviour, Interactable
{
    public string sceneName;

    public void Interact()
    {
        if (!string.IsNullOrEmpty(sceneName))
        {
            SceneManager.LoadScene(sceneName);
        }
    }
}
