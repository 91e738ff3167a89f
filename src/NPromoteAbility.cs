using System.Collections;
using UnityEngine;

/// <summary>
/// The ability panel of the promote screen: each call of StartUpdateGuiCo shows the abilities of
/// the hero the promotion makes (or of the hero itself before a result exists), or hides the panel
/// again; it fades with the TweenAlpha on m_uiAbility.
/// </summary>
public class NPromoteAbility : MonoBehaviour
{
	public GameObject m_uiAbility = null;
	public NUpdateAbilityInfo m_Ability = null;

	protected bool m_IsShow = false;

	/// <summary>
	/// Fades the object in or out with its TweenAlpha; without one it is just switched.
	/// </summary>
	public void ShowTweenAlpha(GameObject target, bool show)
	{
		if (target == null)
			return;

		if (target == m_uiAbility)
			m_IsShow = show;

		TweenAlpha tween = target.GetComponent<TweenAlpha>();
		if (tween == null)
		{
			target.SetActive(show);
			return;
		}

		target.SetActive(true);
		tween.from = show ? 0f : 1f;
		tween.to = show ? 1f : 0f;
		tween.tweenFactor = 0f;
		tween.enabled = true;
	}

	public void StartUpdateGuiCo()
	{
		StartCoroutine(UpdateGuiCo());
	}

	IEnumerator UpdateGuiCo()
	{
		// The heroes are built by the screen in the same frame; their abilities are read a frame
		// later.
		yield return null;

		bool show = !m_IsShow;
		if (show && m_Ability != null && NPromoteManager.sm_Instance != null)
		{
			NPlayer player = NPromoteManager.sm_Instance.m_MaterialCharacter;
			if (player == null || player.m_Ability == null)
				player = NPromoteManager.sm_Instance.m_SelectCharacter;

			if (player != null)
				m_Ability.Ability = player.m_Ability;
		}

		ShowTweenAlpha(m_uiAbility, show);
	}
}
