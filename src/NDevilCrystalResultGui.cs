/*
 * Result dialog shown after a contract. Setting ItemInst stores the item and calls a refresh that
 * only checks for null. OnNotify_EndOfPresent loads the popped stage through the manager and
 * destroys this dialog.
 */
using UnityEngine;

public class NDevilCrystalResultGui : MonoBehaviour 
{
	protected NItemInstance		m_ItemInst;
	
	public NItemInstance ItemInst
    {
        set
        {
			m_ItemInst = value;
			UpdateDevilCrystalResultGui();
        }
    }

	void Start () 
	{
	}
	
	void Update () 
	{
	}

	public void OnNotify_EndOfPresent()
    {
        // hard coding... too bad.
        NSession.sm_Session.ToSceneStage = NSession.sm_Session.PopSceneStage();
        NDevilCrystalManager.sm_Instance.LoadToSceneStage();

        GameObject.Destroy(gameObject);
    }

	public void UpdateDevilCrystalResultGui()
    {	        
        if (m_ItemInst == null)
        {
            return;
        }
    }
}
