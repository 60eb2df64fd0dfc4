/*
 * Serializable holder for the text lines of one conversation, set in the Inspector.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Dialog
{
    [SerializeField] List<string> lines;

    public List<string> Lines
    {
        get { return lines; }
    }
}
