/// <summary>
/// Board elements that react to a press on either side of the screen (see TapInput).
/// </summary>
public interface IInteractable
{
    void Interact(bool GoRight);
}
