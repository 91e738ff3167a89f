/*
 * Holds an inspector-set int and bool for other code to read.
 */
using UnityEngine;

public class NParamComp : MonoBehaviour 
{
	//< 데이터들
	public int m_ParamA;
	public bool m_ParamBool;

	void Start () 
	{	
	}
	
	void Update () 
	{	
	}
}
