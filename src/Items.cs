/*
 * Shows a dialog on interaction, then destroys this object as soon as the dialog opens, while its
 * lines are still being shown.
 */
using System.Collections;
using UnityEngine;

public class Items : MonoBehaviour, Interactable
{
    [SerializeField] Dialog dialog;

    public void Interact()
    {
        StartCoroutine(HandleInteraction());
    }

    IEnumerator HandleInteraction()
    {
        yield return StartCoroutine(DialogManager.Instance.ShowDialog(dialog));

        Destroy(gameObject);
    }

}
