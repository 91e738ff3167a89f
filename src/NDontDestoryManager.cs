/*
 * Loads the logo scene after base manager setup: Start calls ChangeToLogo, which starts a
 * coroutine that waits for the end of the current frame and then calls SceneManager.LoadScene with
 * "sceneLogo".
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class NDontDestoryManager : NManagerBase
{
    //------------------------------------------------------------------------------
    protected override void Start()
    {
	base.Start();
	ChangeToLogo();
    }

    //------------------------------------------------------------------------------
    protected override void OnDestroy()
    {
	base.OnDestroy();
    }

    //------------------------------------------------------------------------------
    public void	ChangeToLogo()
    {
	StartCoroutine( LoadSceneLogo() );
    }
    
    //------------------------------------------------------------------------------
    public IEnumerator	LoadSceneLogo()
    {
	// Waiting lets the rest of this frame's updates and rendering finish before the scene is
	// replaced.
	yield return new WaitForEndOfFrame();
	SceneManager.LoadScene( "sceneLogo" );
    }
}
