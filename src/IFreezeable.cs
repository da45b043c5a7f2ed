/// <summary>
/// Anything the ice ball stops: it registers with FreezeLogic, which freezes and unfreezes it.
/// </summary>
public interface IFreezeable
{
    void Freeze();
    void Unfreeze();
    void RegisterWithFreezeManager();
}
