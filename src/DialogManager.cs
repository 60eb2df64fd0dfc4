using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogManager : MonoBehaviour
{
    [SerializeField] GameObject dialogBox;
    [SerializeField] Text dialogText;
    [SerializeField] int lettersPerSecond;
    [SerializeField] AudioSource typingSound;

    Dialog dialog;
    int currentLine = 0;

    bool isTyping;

    public event Action OnShowDialog;
    public event Action OnHideDialog;
    public static DialogManager Instance { get; private set; }

    public bool IsDialogueActive { get; private set; }

    private void Awake()
    {
        // Other scripts reach the manager through Instance; if several exist, the last to wake
        // replaces it.
        Instance = this;
    }

    public IEnumerator ShowDialog(Dialog dialog)
    {
        yield return new WaitForEndOfFrame();

        OnShowDialog?.Invoke();

        this.dialog = dialog;
        dialogBox.SetActive(true);
        IsDialogueActive = true;

        StartCoroutine(TypeDialog(dialog.Lines[0]));
    }

    public void HandleUpdate()
    {
        // Presses while a line is still typing are ignored, so a line always finishes before the
        // next starts.
        if (Input.GetKeyDown(KeyCode.E) && !isTyping)
        {            
            ++currentLine;
            if (currentLine < dialog.Lines.Count)
            {
                StartCoroutine(TypeDialog(dialog.Lines[currentLine]));
            }
            else
            {
                dialogBox.SetActive(false);
                currentLine = 0;
                IsDialogueActive = false;
                OnHideDialog?.Invoke();
            }
        }
    }

    public IEnumerator TypeDialog(string line)
    {
        isTyping = true;
        dialogText.text = "";

        if (typingSound != null)
        {
            typingSound.Play();
        }

        foreach (var letter in line.ToCharArray())
        {
            dialogText.text += letter;

            yield return new WaitForSeconds(1f / lettersPerSecond);

        }

        isTyping = false;

        if (typingSound != null)
        {
            typingSound.Stop();
        }
    }
}
