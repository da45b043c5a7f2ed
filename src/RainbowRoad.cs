/*
 * Colours the child "Step" sprites in a looping rainbow gradient and animates them. TurnOn lights
 * steps one by one with a glow, then rotates the colours every 0.05 s. A ball entering while on
 * calls TurnOff, which blanks each step with a rising xylophone run and calls TurnOn again 0.75 s
 * later, so the road keeps cycling. Start builds one colour per step from ReferenceColors before
 * any of this.
 */
using System;
using ChobiAssets.KTP;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class RainbowRoad : TrickBehaviour2D {

    #region private properties

    private List<Transform> _steps;
    private int _stepQty;
    private int _stepsPerColor;
    private int _referenceColorQty;
    private List<Color> _stepColors;
    private int _currentSoundIndex;
    private int _maxSoundIndex;

    #endregion

    #region public properties

    public List<Color> ReferenceColors;
    public Color OffColor;
    public Color RoadAlpha;

    public bool IsOn = false;

    #endregion

    #region start

    void Start () 
    {
        _steps = new List<Transform>();
        // Only direct children whose name contains "Step" are used, in hierarchy order, and each
        // starts at OffColor.
        foreach(Transform child in transform)
        {
            if(child.name.Contains("Step"))
            {
                _steps.Add(child);
                child.GetComponent<SpriteRenderer>().color = OffColor;
            }
        }

        _referenceColorQty = ReferenceColors.Count;
        _stepQty = _steps.Count;
        _stepColors = new List<Color>();
        // Integer division. E.g. 20 steps and 3 colours give 6 per colour, and the outer loop runs
        // at i = 0, 6, 12, 18.
        _stepsPerColor = _stepQty/_referenceColorQty;
        // The last note (index _maxSoundIndex + 1) is kept out of the run and played once as the
        // closing note in TurnOffSteps.
        _maxSoundIndex = MusicManager.Instance.XylophoneNotes.Length - 2;

        for (int i = 0; i < _stepQty; i += _stepsPerColor)
        {
            var index = i/_stepsPerColor;
            // In the example, i = 18 gives index 3, which wraps to colour 0. The inner loop then
            // stops after 2 steps, so exactly _stepQty colours are built.
            if (index >= _referenceColorQty)
                index = 0;

            var nextIndex = index + 1 >= _referenceColorQty ? 0 : index + 1;

            var startColor = ReferenceColors[index];
            startColor.a = RoadAlpha.a;

            var endColor = ReferenceColors[nextIndex];
            
            // Each step moves 1/_stepsPerColor of the way toward the next reference colour. Alpha
            // change is zeroed, so every step keeps RoadAlpha.a.
            var colorStep = (endColor - startColor)/_stepsPerColor;
            colorStep.a = 0f;

            for (var j = 0; j < _stepsPerColor; j++)
            {
                if (i + j >= _stepQty)
                    break;
                
                _stepColors.Add(startColor);
                startColor += colorStep;
            }
        }

        if (IsOn)
        {
            TurnOn ();
        }
    }

    #endregion

    #region collision detection

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Balls are ignored while off, including the 0.75 s before the automatic re-light.
        if (!IsOn)
            return;

        if (collision.gameObject.CompareTag("BALL"))
        {
            TurnOff();
            return;
        }
    }

    #endregion

    #region helpers
    
    private void ChangeColors()
    {
        // Rotates the colour list by one, last to first, so the gradient appears to move one step
        // along per call.
        var lastColor = _stepColors[_stepQty - 1];
        _stepColors.RemoveAt(_stepQty-1);
        _stepColors.Insert(0, lastColor);

        for (int i = 0; i < _stepQty; i++)
        {
            _steps[i].GetComponent<SpriteRenderer>().color = _stepColors[i];
        }
    }

    public void TurnOn () 
    {
        IsOn = true;
        _currentSoundIndex = 0;
        
        StartCoroutine(TurnOnSteps());
        MusicManager.Instance.PlayRainbowRoadActivationSound();
    }

    public void TurnOff () 
    {
        IsOn = false;
        // Stops a turn-on still lighting steps, so it cannot start the cycling afterwards.
        StopAllCoroutines();
        StartCoroutine(TurnOffSteps());
    }
    #endregion

    #region coroutines

    System.Collections.IEnumerator  TurnOnSteps()
    {
        for(int i = 0; i < _stepQty; i++)
        {
            var newColor = _stepColors[i];
            var glowColor = newColor;
            // DOColor(...).From() starts each step at this over-bright alpha and fades it to its
            // colour over 0.1 s, with steps lit 0.02 s apart.
            glowColor.a = 3f;

            var spriteRenderer = _steps[i].GetComponent<SpriteRenderer>();
            spriteRenderer.color = newColor;
            spriteRenderer.DOColor(glowColor, 0.1f).From();

            yield return new WaitForSeconds(.02f);
        }

        // Cycling repeats until CancelInvoke in TurnOffSteps.
        InvokeRepeating("ChangeColors", .05f, .05f);
    }

    System.Collections.IEnumerator TurnOffSteps()
    {
        const int lastSoundSteps = 8;
        var soundPitch = .5f;

        CancelInvoke();
        for(int i = 0; i < _stepQty; i++)
        {
            // A glow tween left from the turn-on would repaint the step.
            _steps[i].GetComponent<SpriteRenderer>().DOKill();
            _steps[i].GetComponent<SpriteRenderer>().color = OffColor;

            var playedSound = false;
            // With 20 steps and lastSoundSteps 8, steps 0–11 play run notes, step 12 plays the
            // closing note, and steps 13–19 are silent.
            if (i < _stepQty - lastSoundSteps)
            {
                playedSound = MusicManager.Instance.PlayXylophoneSound(_currentSoundIndex, soundPitch);
            }

            if (i == _stepQty - lastSoundSteps)
            {
                MusicManager.Instance.PlayXylophoneSound(_maxSoundIndex + 1, soundPitch, true);
            }

            yield return new WaitForSeconds(0.015f);

            // The note index only advances when a note actually played, and it wraps to 0 after
            // _maxSoundIndex.
            if (playedSound)
                _currentSoundIndex = _currentSoundIndex >= _maxSoundIndex ? 0 : _currentSoundIndex + 1;

            // Whenever the index sits at 0 after a step, such as right after a wrap, the pitch
            // rises by 0.1, so each pass of the scale sounds higher.
            if (_currentSoundIndex == 0)
                soundPitch += .1f;

        }

        // Re-lights the road; IsOn stays false until then.
        Invoke("TurnOn", 0.75f);
    }
    #endregion
}
