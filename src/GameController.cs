/*
 * Each frame, hands input either to player movement or to dialog paging, according to a state that
 * DialogManager's show and hide events switch.
 */
using UnityEngine;

public enum GameState { FreeRoam, Dialog, Battle, nextScene }
public class GameController : MonoBehaviour
{
    [SerializeField] PlayerController playerController;

    /// <summary>
    /// Starts as FreeRoam, the enum's first value, so the player can move before any dialog opens.
    /// </summary>
    GameState state;

    private void Start()
    {
        DialogManager.Instance.OnShowDialog += () => {
            state = GameState.Dialog;
        };

        DialogManager.Instance.OnHideDialog += () => {
            if (state == GameState.Dialog)
            {
                state = GameState.FreeRoam;
            }
        };
    }

    private void Update()
    {
        if (state == GameState.FreeRoam)
        {
            playerController.HandleUpdate();
        }
        else if (state == GameState.Dialog)
        {
            DialogManager.Instance.HandleUpdate();
        }
        else if (state == GameState.Battle)
        {
            
        }
    }
}
