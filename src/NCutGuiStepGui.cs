/*
 * Plays cut-scene dialogue word by word and highlights one of several 3D character objects. Start
 * can spawn a talk-frame child of the same type, and SetText is then handed on to that child.
 * Start also records each character's base position and scale, then dims them all. Every frame,
 * Update reveals one more word once an interval has passed, with an optional random voice clip.
 * SelectLive3D tweens the chosen character back to its base pose and pushes the others aside.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NCutGuiStepGui : NGuiBase
{
	public GameObject m_TalkFramePrefab;

	/// <summary>
	/// When set, SetText forwards to this child, so the word reveal runs there and not on this
	/// object.
	/// </summary>
	protected NCutGuiStepGui m_TalkFrameGui;

	public GameObject[] m_Live3DObjList;

	public GameObject m_NextBtn;

	public UILabel m_Text;

	public UILabel m_CardName;

	public AudioClip[] m_TalkSoundList;

	public TweenPosition m_TwPos;

	private int m_TalkPos;

	private string[] m_TalkWordList;

	private float m_UpdateTime;

	private bool m_TextSound;

	private int m_LastSelectLive3D;

	/// <summary>
	/// These lists are parallel to m_Live3DObjList by index. Null entries get zero and one
	/// placeholders, so index i always lines up with the object list.
	/// </summary>
	private List<Vector3> m_PoseBaseList;

	private List<Vector3> m_ScaleBaseList;

	private bool m_InitTalkBasePos;

	private Vector3 m_TalkBasePos;

	public bool m_FocusColor = true;

	public NCutGuiStepGui()
		: base()
	{
	}

	protected void Awake()
	{
		m_PoseBaseList = new List<Vector3>();
		m_ScaleBaseList = new List<Vector3>();
	}

	protected override void Start()
	{
		base.Start();
		if (m_TalkFramePrefab != null)
		{
			GameObject gameObject = NGuiBase.AddChild(base.gameObject, m_TalkFramePrefab, false);
			m_TalkFrameGui = gameObject.GetComponent<NCutGuiStepGui>();
		}
		for (int i = 0; i < m_Live3DObjList.Length; i++)
		{
			GameObject gameObject2 = m_Live3DObjList[i];
			if (gameObject2 == null)
			{
				m_PoseBaseList.Add(Vector3.zero);
				m_ScaleBaseList.Add(Vector3.one);
				continue;
			}
			m_PoseBaseList.Add(gameObject2.transform.localPosition);
			m_ScaleBaseList.Add(gameObject2.transform.localScale);
		}
		// -1 matches no index, so every character moves to its shrunk, offset state. The
		// early-return guard only skips repeats of non-negative indexes.
		SelectLive3D(-1);
	}

	public virtual void Update()
	{
		UpdateCutSceneText();
	}

	/// <summary>
	/// Each character with NcAutoDestruct is set to die almost at once while fading over the first
	/// close-alpha duration (0.3 s if there is none), so it fades out alongside the panel.
	/// </summary>
	public override void OnClick_Close()
	{
		float num = 0.3f;
		if (m_CloseAlpahList != null && m_CloseAlpahList.Length > 0)
		{
			num = m_CloseAlpahList[0].duration;
		}
		GameObject[] live3DObjList = m_Live3DObjList;
		foreach (GameObject gameObject in live3DObjList)
		{
			if (!(gameObject == null))
			{
				NcAutoDestruct component = gameObject.GetComponent<NcAutoDestruct>();
				if (component != null)
				{
					component.m_fLifeTime = 0.01f;
					component.m_fSmoothDestroyTime = num;
					component.enabled = true;
				}
			}
		}
		base.OnClick_Close();
	}

	public override void OnNotify_Close()
	{
		base.OnNotify_Close();
	}

	/// <summary>
	/// The first call records the tween's rest position. Each call then replays a short tween from
	/// 5 units down-left back to that rest position, resets the root GUI's skip timer and asks the
	/// director to skip the current text.
	/// </summary>
	public void OnClick_SkipText()
	{
		if (m_TwPos != null)
		{
			if (m_TwPos != null && !m_InitTalkBasePos)
			{
				m_InitTalkBasePos = true;
				m_TalkBasePos = m_TwPos.transform.localPosition;
			}
			m_TwPos.from = m_TalkBasePos + new Vector3(-5f, -5f, 0f);
			m_TwPos.to = m_TalkBasePos;
			m_TwPos.tweenFactor = 0f;
			m_TwPos.enabled = true;
		}
		if (NSceneCutSceneRootGui.sm_Instance != null)
		{
			NSceneCutSceneRootGui.sm_Instance.ResetSkipTime();
		}
		if (NCutSceneDirector.sm_Instance != null)
		{
			NCutSceneDirector.sm_Instance.SkipCutText();
		}
	}

	/// <summary>
	/// Repeating the same non-negative index returns early, and an index at or past the end returns
	/// after recording it. The chosen object tweens to its base scale and position. The others go
	/// to 97% scale and shift 50 down and 50 sideways: -50 in x, or +50 when the parent's local x
	/// is positive. For example, base (100,0,0) under a parent at x = -200 moves to (50,-50,0).
	/// </summary>
	public void SelectLive3D(int stepIdx)
	{
		if (m_LastSelectLive3D == stepIdx && stepIdx >= 0)
		{
			return;
		}
		m_LastSelectLive3D = stepIdx;
		if (m_Live3DObjList == null || stepIdx >= m_Live3DObjList.Length)
		{
			return;
		}
		for (int i = 0; i < m_Live3DObjList.Length; i++)
		{
			GameObject gameObject = m_Live3DObjList[i];
			if (gameObject == null)
			{
				continue;
			}
			TweenScale component = gameObject.GetComponent<TweenScale>();
			if (component != null)
			{
				component.from = gameObject.transform.localScale;
				if (stepIdx == i)
				{
					component.to = m_ScaleBaseList[i];
				}
				else
				{
					component.to = m_ScaleBaseList[i] * 0.97f;
				}
				component.tweenFactor = 0f;
				component.enabled = true;
			}
			TweenPosition component2 = gameObject.GetComponent<TweenPosition>();
			if (component2 != null)
			{
				Vector3 vector = m_PoseBaseList[i];
				float num = -50f;
				if (gameObject.transform.parent != null && gameObject.transform.parent.transform.localPosition.x > 0.0)
				{
					num = 50f;
				}
				component2.from = gameObject.transform.localPosition;
				if (stepIdx == i)
				{
					component2.to = new Vector3(vector.x, vector.y, vector.z);
				}
				else
				{
					component2.to = new Vector3(vector.x + num, vector.y - 50f, vector.z);
				}
				component2.tweenFactor = 0f;
				component2.enabled = true;
			}
			if (!m_FocusColor)
			{
				continue;
			}
			Renderer[] componentsInChildren = gameObject.GetComponentsInChildren<Renderer>();
			Renderer[] array = componentsInChildren;
			foreach (Renderer renderer in array)
			{
				if (renderer.material != null)
				{
					// Reading renderer.material gives each renderer its own material instance, so
					// tinting one character does not affect shared materials.
					renderer.material.color = ((stepIdx != i) ? Color.gray : Color.white);
				}
			}
		}
	}

	/// <summary>
	/// Time accumulates until it reaches the interval: 0.2 s by default, or the root GUI's
	/// m_TalkUpdateTime. The label is then rebuilt from the first m_TalkPos words, each followed by
	/// a space, so "Hi there" shows "Hi " and then "Hi there ". On the tick after the last word,
	/// the list is cleared and OnFinishTalk runs, which stops further updates.
	/// </summary>
	private void UpdateCutSceneText()
	{
		if (m_TalkWordList == null || m_TalkWordList.Length <= 0)
		{
			return;
		}
		float num = 0.2f;
		if (NSceneCutSceneRootGui.sm_Instance != null)
		{
			num = NSceneCutSceneRootGui.sm_Instance.m_TalkUpdateTime;
		}
		m_UpdateTime += Time.deltaTime;
		if (m_UpdateTime < num)
		{
			return;
		}
		m_UpdateTime = 0f;
		if (m_TalkPos < m_TalkWordList.Length)
		{
			m_TalkPos++;
			string text = string.Empty;
			for (int i = 0; i < m_TalkPos; i++)
			{
				text += m_TalkWordList[i];
				text += " ";
			}
			if ((bool)m_Text)
			{
				m_Text.text = text;
			}
			if (m_TextSound && m_TalkSoundList != null && m_TalkSoundList.Length > 0)
			{
				// The integer Random.Range excludes its maximum, so the index is always inside the
				// clip array.
				int num2 = UnityEngine.Random.Range(0, m_TalkSoundList.Length);
				if (m_TalkSoundList[num2] != null)
				{
					NAudioManager.sm_Instance.Play(m_TalkSoundList[num2], Vector3.zero, base.name, NAudioManager.AudioKind.oneshot);
				}
			}
		}
		else
		{
			m_TalkWordList = null;
			OnFinishTalk();
		}
	}

	private void OnFinishTalk()
	{
	}

	/// <summary>
	/// Splitting on single spaces turns double spaces into empty words, and each of them still
	/// costs one reveal step. Empty text clears the label at once because no reveal will run.
	/// </summary>
	public void SetText(string text, string cardName, bool textSound)
	{
		if (m_TalkFrameGui != null)
		{
			m_TalkFrameGui.SetText(text, cardName, textSound);
			return;
		}
		m_TalkPos = 0;
		m_TalkWordList = null;
		m_TextSound = textSound;
		if ((bool)m_CardName)
		{
			m_CardName.text = cardName;
		}
		if (!string.IsNullOrEmpty(text))
		{
			m_TalkWordList = text.Split(' ');
		}
		else if ((bool)m_Text)
		{
			m_Text.text = string.Empty;
		}
	}
}
