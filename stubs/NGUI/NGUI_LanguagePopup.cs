// Stand-in for NGUI with I2 Localization: the language drop-down component.
using UnityEngine;

namespace I2.Loc
{
	public class NGUI_LanguagePopup : MonoBehaviour
	{
	}
}
