using System.Collections;
using UnityEngine;

/// <summary>
/// The map's camera: a finger dragged up or down scrolls the map between MinY and MaxY while
/// scrolling is enabled.
/// </summary>
public class MapCamera : TrickBehaviour2D
{
    public bool IsScrollEnabled = true;
    public float MinY;
    public float MaxY = 100;

    private Camera _camera;
    private Vector3 _dragStartWorldPoint;

    public override void Awake()
    {
        base.Awake();

        _camera = GetComponent<Camera>();
    }

    private void Update()
    {
        if (!IsScrollEnabled || Input.touchCount == 0)
        {
            return;
        }

        Touch touch = Input.touches[0];
        Vector3 worldPoint = _camera.ScreenToWorldPoint(touch.position);

        switch (touch.phase)
        {
            case TouchPhase.Began:
                _dragStartWorldPoint = worldPoint;
                break;
            case TouchPhase.Moved:
                // Keeps the map point first touched under the finger.
                Vector3 position = transform.position;
                position.y = Mathf.Clamp(position.y + _dragStartWorldPoint.y - worldPoint.y, MinY, MaxY);
                transform.position = position;
                break;
        }
    }

    /// <summary>
    /// The change waits delay seconds, e.g. so the touch that closes a panel does not scroll.
    /// </summary>
    public void SetScrollEnabled(float delay, bool scrollEnabled)
    {
        StartCoroutine(SetScrollEnabledDelayed(delay, scrollEnabled));
    }

    private IEnumerator SetScrollEnabledDelayed(float delay, bool scrollEnabled)
    {
        yield return new WaitForSeconds(delay);
        IsScrollEnabled = scrollEnabled;
    }
}
