/*
 * Holds the power panel's animations and applies purchased power-ups. Awake plays the controller's
 * clip 1 from the start, and the first AnimateMenuEntrance call plays clip 0.
 */
using UnityEngine;

public class PowerPanelController : TrickBehaviour2D
{
    public static PowerPanelController Instance;

    public static bool IsWaitingForPowerUpUsage;
    public static GameObject SaverBallRoot;
    public static GameObject SaverBall;

    private bool _menuEntranceReady;

    public override void Awake()
    {
        base.Awake();

        Instance = this;

        animator.Play(animator.runtimeAnimatorController.animationClips[1].name, 0, 0);
    }

    public void ConvertToSpecialBall(GlobalDeclarations.PowerUps selectedPower, bool InfiniteTime = false)
    {
        // Only SaverBall is handled; any other power-up leaves the switch with no effect.
        switch (selectedPower)
        {
            case GlobalDeclarations.PowerUps.SaverBall:

                // We check if the old SaverBall is active and we disable it first
                // (when the power is purchased again)
                float saverAnimationDuration = 0f;
                if (SaverBallRoot.activeSelf)
                {
                    SaverBallRoot.GetComponent<SaverBall>().FastDisable();
                    // Passed to PlaySaverBallAnimation; it stays 0 when no saver ball was showing.
                    saverAnimationDuration = 0.55f;
                }

                AnimationsManager.Instance.PlaySaverBallAnimation(saverAnimationDuration);

                break;
        }
    }

    public void AnimateMenuEntrance()
    {
        if (!_menuEntranceReady)
        {
            animator.Play(animator.runtimeAnimatorController.animationClips[0].name, 0, 0);
        }

        // Once set, later calls skip the clip, so the entrance plays once per panel instance.
        _menuEntranceReady = true;
    }

    public void AnimateMenuExit()
    {
        Destroy(gameObject);
    }
}
