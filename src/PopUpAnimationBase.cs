/*
 * Pop-up animation hooks. Entering and exiting a menu both play the menu swoosh sound. Setting
 * PlaySounds to false silences both.
 */
using UnityEngine;

public class PopUpAnimationBase : TrickBehaviour2D {
    public bool PlaySounds = true;

    public void EnterMenu ()
    {
        if (PlaySounds)
        {
            MusicManager.Instance.PlayMenuSwooshSound();
        }
    }

    public void ExitMenu ()
    {
        if (PlaySounds)
        {
            MusicManager.Instance.PlayMenuSwooshSound();
        }
    }
}
