// The host's part for the hero, skill and deck scenes: the serialized values that their managers and screens read
// (the prefabs they add and the lists they hold), as the scenes and prefabs would hold them.
using UnityEngine;

public static class HeroContent
{
	public static void Fill(GameObject manager)
	{
		NRtHeroManager hero = manager.GetComponent<NRtHeroManager>();
		if (hero != null)
		{
			NSceneHeroV3RootGui gui = hero.m_MainGuiPrefab.GetComponent<NSceneHeroV3RootGui>();
			// The hero inventory, a row per card.
			gui.m_HeroDeckInvenGuiPrefab = Resources.Load<NHeroDeckInvenGui>("NHeroDeckInvenGui").gameObject;
			// The hero detail's panels and the deck edit dialog.
			gui.m_HeroDetailInfoGuiPrefab = Resources.Load<NHeroDetailInfoGui>("NHeroDetailInfoGui").gameObject;
			gui.m_HeroDetailMenuGuiPrefab = Resources.Load<NHeroDetailMenuGui>("NHeroDetailMenuGui").gameObject;
			gui.m_HeroDetailAbilityGuiPrefab = Resources.Load<NUpdateAbilityInfo>("NUpdateAbilityInfo").gameObject;
			gui.m_HeroDetailItemFrameGuiPrefab = Resources.Load<NHeroDetailItemFrameGui>("NHeroDetailItemFrameGui").gameObject;
			gui.m_HeroDeckEditPrefab = Resources.Load<NHeroDeckEditDlg>("NHeroDeckEditDlg").gameObject;
			NHeroDeckInvenGui inven = gui.m_HeroDeckInvenGuiPrefab.GetComponent<NHeroDeckInvenGui>();
			inven.mChildPrefab = Resources.Load<NUpdateCardInstInfo>("NUpdateCardInstInfo").gameObject;
		}
	}
}
