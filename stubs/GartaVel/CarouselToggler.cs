// Stands in for the GartaVel UI helpers' CarouselToggler: a swipeable carousel whose pages are the toggles of the
// ToggleGroup on its object. A swipe is the host turning a page's toggle on; while enabled, the carousel then
// reports the selected page's MetaData on its next frame.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace GartaVel
{
    [RequireComponent(typeof(ToggleGroup))]
    public class CarouselToggler : MonoBehaviour
    {
        private Toggle shown;

        public event Action<MetaData> LevelSelectionChanged = delegate { };

        private void Update()
        {
            var selected = GetComponent<ToggleGroup>().toggles.FirstOrDefault(toggle => toggle && toggle.isOn);
            if (selected == null || selected == shown)
            {
                return;
            }

            shown = selected;
            LevelSelectionChanged(selected.GetComponent<MetaData>());
        }
    }
}
