/*
 * Fills a dropdown with the localisation languages and writes the chosen one to the profile.
 */
using System.Linq;
using DeadlyRun.Core.Players;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Controls
{
    [RequireComponent(typeof(Dropdown))]
    public class LanguageSwitcher : MonoBehaviour
    {
        private Dropdown dropdown;

        [UsedImplicitly]
        public void Start()
        {
            dropdown = GetComponent<Dropdown>();
            // Options follow the order of L10n.Languages, so dropdown index n always maps back to
            // Languages[n].
            dropdown.options = L10n.Languages.Select(language => new Dropdown.OptionData(language.ToString())).ToList();

            dropdown.onValueChanged.AddListener(Switch);

            // The listener is already attached, so if this index differs from the current one,
            // Switch fires and writes the same language back.
            dropdown.value = L10n.Languages.IndexOf(Profile.Data.Language);
        }

        private void Switch(int n)
        {
            Profile.Data.Language = L10n.Languages[n];
        }
    }
}
