/*
 * Leaves a trail of pooled sprite copies behind this object. While the object is enabled,
 * UpdateParticles runs on a repeating timer and places a copy at the current position, rotated
 * along the direction of movement. Each frame, Update pushes every in-use copy one sorting step
 * further back and returns copies that have deactivated themselves to the free pool. When no free
 * copy exists, the oldest in-use copy is reused.
 */
using UnityEngine;

using System.Collections.Generic;

public class ParticleBasedTrail : TrickBehaviour2D
{
	#region variables

	public int trailLength = 6;

	public GameObject TrailParticle;

	public float TrailUpdateInterval = 0.005f;

	public Color TrailColor;

	private List<GameObject> _trailObjectsFree = new List<GameObject>();

	private List<GameObject> _trailObjectsInUse = new List<GameObject>();

	private int _originalSortOrder;

	private Vector3 _lastPosition;

	private Vector3 _newPosition;

	private Transform _trailParent;

	private int _callsThisFrame;
	#endregion


	#region properties

	public int TrailLength
	{
		get
		{
			return trailLength;
		}
		set
		{
			trailLength = value;
			// Setting the length adds that many new copies to the pool on top of any already
			// created; existing copies are kept.
			PoolObjects ();
		}
	}
	#endregion


	#region methods
	
	public override void Awake()
	{
		base.Awake();
		
		// This is captured before pooling so that new copies start at this sprite's sorting order.
		_originalSortOrder = spriteRenderer.sortingOrder;
		PoolObjects();
	}

	void OnEnable()
	{
		// Cancelling first stops a re-enable from stacking a second repeating call.
		CancelInvoke("UpdateParticles");
		InvokeRepeating("UpdateParticles", 0f, TrailUpdateInterval);
	}

	void OnDisable()
	{
		CancelInvoke("UpdateParticles");
	}

	void Update()
	{
		int usedCount = _trailObjectsInUse.Count;
		List<GameObject> objectsToFree = new List<GameObject>();
		
		for (int i = 0; i < usedCount; i++)
		{
			GameObject trailObject = _trailObjectsInUse[i];
			
			SpriteRenderer trailRenderer = trailObject.GetComponent<SpriteRenderer>();
			
			// Lowering the order every frame draws older copies behind newer ones.
			trailRenderer.sortingOrder = trailRenderer.sortingOrder - 1;
			
			if (!trailObject.activeSelf)
				objectsToFree.Add(trailObject);
		}
		
		foreach (GameObject freeObject in objectsToFree)
		{
			_trailObjectsInUse.Remove(freeObject);
			_trailObjectsFree.Add(freeObject);
		}
	}
	
	public void PoolObjects ()
	{
		if (_trailParent == null)
		{
			_trailParent = new GameObject ().transform;
			_trailParent.name = transform.name + " Sprite Trail";
		}
		
		for (int i = 0; i < trailLength; i++)
		{
			GameObject trailObject = GameObject.Instantiate (TrailParticle);
			trailObject.transform.name = "Sprite Trail";
			trailObject.transform.parent = _trailParent;
			trailObject.transform.position = transform.position;
			trailObject.transform.rotation = Quaternion.Euler (transform.eulerAngles);
			trailObject.transform.localScale = transform.localScale;
			trailObject.GetComponent<SpriteRenderer> ().sortingOrder = _originalSortOrder;
			
			trailObject.SetActive (false);
			_trailObjectsFree.Add (trailObject);
		}
	}
	
	void UpdateParticles ()
	{
		_newPosition = transform.position;
		
		// A move of less than 0.01 units since the last placed copy adds nothing, so a still
		// object stops emitting copies.
		if(Mathf.Abs((_newPosition - _lastPosition).magnitude) < 0.01)
			return;
		
		GameObject trailObject = null;
		
		if (_trailObjectsFree.Count.Equals (0))
		{
			// Index 0 is the oldest in-use copy, because copies are appended at the end of the
			// list.
			trailObject = _trailObjectsInUse[0];
			_trailObjectsInUse.Remove(trailObject);
		}
		else
		{
			trailObject = _trailObjectsFree[0];
			_trailObjectsFree.Remove(trailObject);
		}
		
		_callsThisFrame++;
		
		// Switching the copy off and on again makes its enable handlers run again, even if it was
		// already active.
		trailObject.SetActive(false);
		trailObject.SetActive(true);
		
		trailObject.transform.position = _newPosition;
		
		Vector3 normalizedDirection = _newPosition - _lastPosition;
		normalizedDirection.Normalize();
		
		float angle = Mathf.Atan2(normalizedDirection.y, normalizedDirection.x)*Mathf.Rad2Deg;
		trailObject.transform.rotation = Quaternion.Euler(0f, 0f, angle);
		
		_lastPosition = _newPosition;
		
		SpriteRenderer trailSpriteRenderer = trailObject.GetComponent<SpriteRenderer>();
		trailSpriteRenderer.sortingOrder = _originalSortOrder;
		trailSpriteRenderer.color = TrailColor;
		
		_trailObjectsInUse.Add (trailObject);
	}
	#endregion
}
