/// <summary>
/// Called when a helper coroutine (scale, move) reaches its end value.
/// </summary>
public delegate void FinishCallback();
