/// <summary>
/// Implemented by objects that PlayerController triggers when the player faces them and presses E.
/// </summary>
public interface Interactable
{
    void Interact();
}
