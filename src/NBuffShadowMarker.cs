using UnityEngine;

/// <summary>
/// Holds a shadow shader for other code to read; it has no behaviour of its own.
/// </summary>
public class NBuffShadowMarker : MonoBehaviour 
{
	public Shader m_ShadowShader;

	// Use this for initialization
	void Start () 
	{
	}

	// Update is called once per frame
	void Update () 
	{
	}
}
