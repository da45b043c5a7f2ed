using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sound effects. Each sound takes a free AudioSource on this object, or a new
/// one, and its index in the list identifies it for StopSound.
/// </summary>
public class MusicManager : TrickBehaviour2D
{
    public static MusicManager Instance;

    #region public properties

    [Header("MENU")]
    public AudioClip ButtonPressedSound;
    public AudioClip BigButtonPressedSound;
    public AudioClip MenuSwooshSound;
    public AudioClip EquipItemSound;
    public AudioClip UnequipItemSound;
    public AudioClip ActionNotAllowedSound;
    public AudioClip ScoreTallySound;
    public AudioClip ScoreLimitSound;
    public AudioClip LiftOffSound;

    [Header("BOARD")]
    public AudioClip GrabCoinSound;
    public AudioClip StarCollectSound;
    public AudioClip StarRampSound;
    public AudioClip BallSpawnSound;
    public AudioClip BallJumpSound;
    public AudioClip RainbowRoadActivationSound;
    public AudioClip SmallSquishSound;
    public AudioClip LightExplosionSound;
    public AudioClip[] HitMetalSounds;

    public AudioClip[] XylophoneNotes;
    [Tooltip("Shortest time between two xylophone notes, unless forced")]
    public float XylophoneNoteInterval = 0.05f;

    #endregion

    #region private properties

    private List<AudioSource> _sources;
    private bool _isPaused;
    private float _lastXylophoneTime = float.NegativeInfinity;

    #endregion

    public override void Awake()
    {
        base.Awake();
        Instance = this;
        _sources = new List<AudioSource>();
    }

    #region sounds

    public void PlayButtonPressedSound() { PlaySound(ButtonPressedSound); }
    public void PlayBigButtonPressedSound() { PlaySound(BigButtonPressedSound); }
    public void PlayMenuSwooshSound() { PlaySound(MenuSwooshSound); }
    public void PlayEquipItemSound() { PlaySound(EquipItemSound); }
    public void PlayUnequipItemSound() { PlaySound(UnequipItemSound); }
    public void PlayActionNotAllowedSound() { PlaySound(ActionNotAllowedSound); }
    public void PlayScoreLimitSound() { PlaySound(ScoreLimitSound); }
    public void PlayLiftOffSound() { PlaySound(LiftOffSound); }
    public void PlayGrabCoin() { PlaySound(GrabCoinSound); }
    public void PlayStarCollect() { PlaySound(StarCollectSound); }
    public void PlayStarRamp() { PlaySound(StarRampSound); }
    public void PlayBallSpawn() { PlaySound(BallSpawnSound); }
    public void PlayBallJump() { PlaySound(BallJumpSound); }
    public void PlayRainbowRoadActivationSound() { PlaySound(RainbowRoadActivationSound); }
    public void PlaySmallSquishSound() { PlaySound(SmallSquishSound); }
    public void PlayLightExplosionSound() { PlaySound(LightExplosionSound); }
    public void PlayHitMetalSound(int index) { PlaySound(HitMetalSounds[index]); }

    /// <summary>
    /// Loops until StopSound is given the returned index.
    /// </summary>
    public int PlayScoreTallySound()
    {
        return PlaySound(ScoreTallySound, 1f, true);
    }

    /// <summary>
    /// Plays note index at pitch unless the last note is less than XylophoneNoteInterval old;
    /// force plays it anyway. Returns whether it played.
    /// </summary>
    public bool PlayXylophoneSound(int index, float pitch, bool force = false)
    {
        if (!force && Time.time - _lastXylophoneTime < XylophoneNoteInterval)
        {
            return false;
        }

        _lastXylophoneTime = Time.time;
        PlaySound(XylophoneNotes[index], pitch);
        return true;
    }

    /// <summary>
    /// An index this manager doesn't hold stops nothing.
    /// </summary>
    public void StopSound(int index)
    {
        if (index >= 0 && index < _sources.Count) _sources[index].Stop();
    }

    /// <summary>
    /// Pauses every sound, e.g. while an ad plays, and resumes them; sounds started while paused
    /// wait paused too.
    /// </summary>
    public void SetPause(bool pause)
    {
        _isPaused = pause;
        foreach (AudioSource source in _sources)
        {
            if (pause)
                source.Pause();
            else
                source.UnPause();
        }
    }

    #endregion

    private int PlaySound(AudioClip clip, float pitch = 1f, bool loop = false)
    {
        // A paused source is not playing either, so none is reused while paused.
        int index = _isPaused ? -1 : _sources.FindIndex(s => !s.isPlaying);
        if (index < 0)
        {
            _sources.Add(gameObject.AddComponent<AudioSource>());
            index = _sources.Count - 1;
        }

        AudioSource source = _sources[index];
        source.clip = clip;
        source.pitch = pitch;
        source.loop = loop;
        source.Play();
        if (_isPaused)
        {
            source.Pause();
        }
        return index;
    }
}
