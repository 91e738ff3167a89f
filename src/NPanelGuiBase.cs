/*
 * Base for in-game panels that adds an empty virtual UpdatePanelGuiText hook for subclasses to
 * refresh their text.
 */
using UnityEngine;


public class NPanelGuiBase : NGuiBase
{
	#region  MonoBehaviour

	protected override void Start()
	{
		base.Start();
	}

	private void Update()
	{

	}
	#endregion  //MonoBehaviour
	#region  Calcuate & Check & Create

	public virtual void UpdatePanelGuiText()
	{
	}
	#endregion  //Calcuate & Check & Create
}
