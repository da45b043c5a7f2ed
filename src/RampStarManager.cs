/*
 * Animates a star flying out from this object back to the star's scene position. Awake records
 * that position, hides the star, moves it here and deactivates this object, so the flight plays on
 * a later activation.
 */
using DG.Tweening;
using UnityEngine;

public class RampStarManager : TrickBehaviour2D
{
    public GameObject RampStar;
    private Vector3 _originalPosition;

    public override void Awake()
    {
        base.Awake();
        _originalPosition = RampStar.transform.position;
        RampStar.SetActive(false);
        RampStar.transform.position = transform.position;
        gameObject.SetActive(false);
    }
    
    private void OnEnable()
    {
        RampStar.transform.position = transform.position;
        RampStar.SetActive(true);
        // The move takes 1 s, while the scale and spin below take 2 s.
        RampStar.transform.DOMove(_originalPosition, 1f);

        // With From(), the star starts at 5× its scale and −270° about z, then tweens back to its
        // current scale and rotation.
        RampStar.transform.DOScale(RampStar.transform.localScale * 5f,2f).From();
        RampStar.transform.DORotate(Vector3.forward * -270f, 2f).From();

        MusicManager.Instance.PlayStarRamp();
    }
}
