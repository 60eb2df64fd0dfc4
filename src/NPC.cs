/*
 * Shows its dialog through the shared DialogManager whenever the player interacts.
 */
using UnityEngine;

public class NPC : MonoBehaviour, Interactable
{

    [SerializeField] Dialog dialog;

    public void Interact()
    {
        StartCoroutine(DialogManager.Instance.ShowDialog(dialog));
    }

}
