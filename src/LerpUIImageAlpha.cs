/*
 * Each time the object is enabled, DOTween fades its UI Image from FromColor to ToColor over
 * LerpDuration, then disables the object if DisableAtEnd is set. On the first enable the Image is
 * cached and FromColor's alpha is doubled once, so 0.4 becomes 0.8.
 */
using DG.Tweening;
using UnityEngine.UI;

public class LerpUIImageAlpha : TrickBehaviour2D
{
	public float LerpDuration;
	public UnityEngine.Color FromColor;
	public UnityEngine.Color ToColor;
	public bool DisableAtEnd;

	Image _UIImage;

	void OnEnable() {
		if (_UIImage == null)
		{
			_UIImage = GetComponent<Image>();

			//Make alpha double so it's faster
			FromColor.a = FromColor.a * 2;
		}

		_UIImage.color = FromColor;
		_UIImage.DOColor(ToColor, LerpDuration).OnComplete(DisableGameObject);

	}

	void DisableGameObject()
	{
		// With DisableAtEnd false this sets the object active, which leaves an already active
		// object as it was.
		gameObject.SetActive(!DisableAtEnd);
	}
}
