// Stand-in for Unity's sound, animation and video (AudioSource, AudioClip, Animator, AnimationClip, VideoPlayer): state only, nothing is heard or shown.
namespace UnityEngine
{
    /// <summary>A clip's name and length (settable here, so the host can make clips).</summary>
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    /// <summary>Plays on activation if playOnAwake and a clip is set; a clip that doesn't loop stops after its length (unscaled time).</summary>
    public class AudioSource : Behaviour
    {
        [System.NonSerialized] private bool _playing;
        [System.NonSerialized] private bool _paused;
        [System.NonSerialized] private float _time;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get { return _playing; } }

        public void Play()
        {
            _time = 0f;
            _paused = false;
            _playing = clip != null;
        }

        public void Stop() { _playing = _paused = false; }

        public void Pause()
        {
            _paused = _playing;
            _playing = false;
        }

        public void UnPause()
        {
            _playing = _playing || _paused;
            _paused = false;
        }

        internal override void OnActiveChanged(bool active)
        {
            if (active && playOnAwake && enabledField) Play();
            else if (!active) _playing = _paused = false;
        }

        internal override void FrameTick()
        {
            if (!_playing || loop || clip == null) return;
            _time += Time.unscaledDeltaTime * System.Math.Abs(pitch);
            if (_time >= clip.length) _playing = false;
        }
    }

    /// <summary>A clip's name and length (settable here, so the host can make clips).</summary>
    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    /// <summary>Play records the state asked for (Host.PlayedState reads it).</summary>
    public class Animator : Behaviour
    {
        [System.NonSerialized] internal string playedState;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            playedState = stateName;
        }
    }
}

namespace UnityEngine.Video
{
    /// <summary>Prepare makes it prepared on the next frame.</summary>
    public class VideoPlayer : Behaviour
    {
        [System.NonSerialized] private bool _preparing;

        public bool isPrepared { get; private set; }
        public bool isPlaying { get; private set; }

        public void Prepare() { _preparing = !isPrepared; }

        public void Play()
        {
            isPrepared = true;
            isPlaying = true;
        }

        internal override void FrameTick()
        {
            if (!_preparing) return;
            _preparing = false;
            isPrepared = true;
        }
    }
}
