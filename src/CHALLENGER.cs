/*
 * On interaction, zooms the orthographic camera toward targetCameraSize while a dialog shows. It
 * then waits until DialogManager reports the dialog closed and loads sceneToLoad. The zoom is
 * started without being awaited, so it runs alongside the dialog rather than before it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CHALLENGER : MonoBehaviour, Interactable
{
    [SerializeField] private Dialog dialog;
    [SerializeField] private Camera mainCamera;
    [SerializeField] private string sceneToLoad;

    public float targetCameraSize = 5f;
    public float transitionDuration = 1f;

    public void Interact()
    {
        StartCoroutine(HandleInteraction());
    }

    IEnumerator HandleInteraction()
    {
        StartCoroutine(AdjustCameraSize());

        // ShowDialog finishes once the first line starts typing, so the loop below is what waits
        // for the player to page through every line.
        yield return StartCoroutine(DialogManager.Instance.ShowDialog(dialog));

        while (DialogManager.Instance.IsDialogueActive)
        {
            yield return null;
        }

        LoadScene();
    }

    private IEnumerator AdjustCameraSize()
    {
        float elapsedTime = 0f;
        float initialSize = mainCamera.orthographicSize;

        while (elapsedTime < transitionDuration)
        {
            mainCamera.orthographicSize = Mathf.Lerp(initialSize, targetCameraSize, elapsedTime / transitionDuration);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        mainCamera.orthographicSize = targetCameraSize;
    }

    private void LoadScene()
    {
        if (!string.IsNullOrEmpty(sceneToLoad))
        {
            SceneManager.LoadScene(sceneToLoad);
        }
    }
}
