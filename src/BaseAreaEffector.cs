using UnityEngine;

public class BaseAreaEffector : TrickBehaviour2D
{
	#region variables

	public static BaseAreaEffector Instance;
	
	private AreaEffector2D _areaEffector;
	#endregion

	#region methods

	/// <summary>
	/// Awake() is called when the script instance is being loaded.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		
		_areaEffector = GetComponent<AreaEffector2D>();
		
		// Instance refers to whichever instance ran Awake last.
		Instance = this;
	}
	
	public void PauseAreaEffector()
	{
		// Disabling the effector stops its force on bodies in the area until it is resumed.
		_areaEffector.enabled = false;
	}
	
	public void ResumeAreaEffector()
	{
		_areaEffector.enabled = true;
	}
	#endregion
}
