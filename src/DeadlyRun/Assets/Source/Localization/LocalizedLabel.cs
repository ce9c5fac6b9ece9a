/*
 * On Awake, treats a UI Text's authored content as a key and replaces it with the localized
 * string, upper-cased if capitalized is set. An unknown key is shown wrapped in brackets, for
 * example Play becomes [Play].
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.Assets.Source.Localization
{
	[RequireComponent(typeof(Text))]
	public class LocalizedLabel : MonoBehaviour
	{
		[SerializeField, EditorAssigned] private bool capitalized;
		private Text label;

		[UsedImplicitly]
		public void Awake()
		{
			label = GetComponent<Text>();
			var localized = L10n.Localize(label.text);
			if (localized == null)
			{
				label.text = string.Format("[{0}]", label.text);
			}
			else
			{
				label.text = capitalized ? localized.ToUpper() : localized;
			}
		}
	}
}
