/*
 * Routes flipper input to the board. Press and release methods set the left and right pressed
 * flags and then call MoveFlippers at once. FixedUpdate also calls it on every physics step after
 * Start, and it forwards only when flippers are enabled and the game is in its Game state. A press
 * can also notify every registered interactable with the side that was pressed.
 */
using System.Collections.Generic;
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

public class TapInput : TrickBehaviour2D
{
	public static TapInput Instance;
	public static List<IInteractable> InteractableObjects;

	[Tooltip("Caching Size Of Half Screen")]
	float _screenHalfWidth;

	[HideInInspector]
	[Tooltip("Defines If Left Screen Pressed")]
	public bool IsLeftScreenPressed = false;

	[HideInInspector]
	[Tooltip("Defines If Right Screen Pressed")]
	public bool IsRightScreenPressed = false;

	bool _initialized;

	public override void Awake()
	{
        base.Awake();
        Instance = this;
		// The static list is rebuilt on every Awake, so a newer instance drops anything registered
		// with an earlier one.
		InteractableObjects = new List<IInteractable>();
		_screenHalfWidth = Screen.width*0.5f;
	}

	// Use this for initialization
	void Start() {
		_initialized = true;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
	    if (_initialized) {
	        MoveFlippers ();
	    }
	}

	void MoveFlippers() {
        if (GameLogic2d.AreFlippersDisabled)
        {
            return;
        }

        if (GameLogic2d.Instance.State.Equals(GlobalDeclarations.STATE.Game)) {
			BoardStateManager.Instance.MoveFlippers ();
		}
    
	}

	public void RightFlipperPressed(bool interactWithObjects = true){
		IsRightScreenPressed = true;
		// Passes true for the right side and false for the left side.
		if (interactWithObjects) {
			InteractWithObjects (true);
		}
		MoveFlippers ();
	}

	public void LeftFlipperPressed(bool interactWithObjects = true){
		IsLeftScreenPressed = true;
		if (interactWithObjects) {
			InteractWithObjects (false);
		}
		MoveFlippers ();
	}

	public void RightFlipperLetGo() {
		IsRightScreenPressed = false;
		MoveFlippers ();
	}

	public void LeftFlipperLetGo() {
		IsLeftScreenPressed = false;
		MoveFlippers ();
	}

	void InteractWithObjects(bool GoRight) {
		foreach (var objectToInteract in InteractableObjects) {
			objectToInteract.Interact(GoRight);
		}
	}
}
