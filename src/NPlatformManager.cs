using System;
using UnityEngine;

/// <summary>
/// Platform-level helpers that live for the whole run: the alert used while downloading, before
/// any scene manager is up to date, and the community widget flag.
/// </summary>
public class NPlatformManager : MonoBehaviour
{
	public static NPlatformManager sm_Instance = null;

	/// <summary>
	/// Set once the community widget has been started, so the lobby starts it only once per run.
	/// </summary>
	public bool DirtyNaverCafe { get; set; }

	private Action m_AlertOk = null;
	private Action m_AlertCancel = null;

	protected void Awake()
	{
		sm_Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	protected void OnDestroy()
	{
		if (sm_Instance == this)
			sm_Instance = null;
	}

	private static NPlatformManager GetInstance()
	{
		if (sm_Instance == null)
		{
			sm_Instance = GameObject.FindObjectOfType(typeof(NPlatformManager)) as NPlatformManager;
			if (sm_Instance == null)
				sm_Instance = new GameObject("NPlatformManager", typeof(NPlatformManager)).GetComponent<NPlatformManager>();
		}
		return sm_Instance;
	}

	/// <summary>
	/// Shows an alert with an OK button, or OK and cancel when onCancel is given. Each callback
	/// runs once, on its button. Without a scene manager to show the box, the platform's native
	/// popup asks.
	/// </summary>
	public static void OpenAlert(string title, string message, Action onOk, Action onCancel = null)
	{
		Debug.Log(string.Format("NPlatformManager::OpenAlert {0} : {1}", title, message));

		if (NManagerBase.sm_BaseInstance == null)
		{
			// Each native popup keeps its own answer.
			if (onCancel == null)
				AndroidMessage.Create(title, message).ActionComplete += () => onOk?.Invoke();
			else
				AndroidDialog.Create(title, message).ActionComplete += result => (result == AndroidDialogResult.YES ? onOk : onCancel)?.Invoke();
			return;
		}

		NPlatformManager inst = GetInstance();
		inst.m_AlertOk = onOk;
		inst.m_AlertCancel = onCancel;

		if (onCancel == null)
			NOkMessageBox.OpenMessageBox(title, message, inst, "OnAlert_Ok");
		else
			NMessageBoxYesNo.OpenMessageBoxYesNo(title, message, new NEventDelegate(inst, "OnAlert_Ok"), new NEventDelegate(inst, "OnAlert_Cancel"));
	}

	// Called by name from the message box.
	public void OnAlert_Ok()
	{
		Action ok = m_AlertOk;
		m_AlertOk = null;
		m_AlertCancel = null;

		if (ok != null)
			ok();
	}

	// Called by name from the message box.
	public void OnAlert_Cancel()
	{
		Action cancel = m_AlertCancel;
		m_AlertOk = null;
		m_AlertCancel = null;

		if (cancel != null)
			cancel();
	}
}
