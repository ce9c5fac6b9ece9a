using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.UI.Components
{
    /// <summary>
    /// The weapon lottery's reroll button: no label while the balls roll, then "free" or the price.
    /// </summary>
    public class RerollButton : MonoBehaviour
    {
        [SerializeField, EditorAssigned] private GameObject freeText;
        [SerializeField, EditorAssigned] private GameObject priceGroup;

        public void HideText()
        {
            freeText.SetActive(false);
            priceGroup.SetActive(false);
        }

        public void SetText(bool rerollsAreFree)
        {
            freeText.SetActive(rerollsAreFree);
            priceGroup.SetActive(!rerollsAreFree);
        }
    }
}
