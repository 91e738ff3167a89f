/// <summary>
/// An empty Unity component whose Start and Update hooks do nothing.
/// </summary>
public class NPanelRuneRouletteResultDlg : UnityEngine.MonoBehaviour {
	private void Start () {
	}
	
	private void Update () {
	}
}
