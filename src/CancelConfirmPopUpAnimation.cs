using UnityEngine;
/// <summary>
/// Adds nothing to PopUpAnimationBase. It is a separate type for this pop-up.
/// </summary>
public class CancelConfirmPopUpAnimation : PopUpAnimationBase
{
}
