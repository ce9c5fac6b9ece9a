// Stands in for ScrollRectEnsureVisible, the scroll-view helper from the Unity forum: on the scroll view's object,
// it scrolls the content so an item sits at the view's centre, here at once.
using UnityEngine;

namespace GartaVel
{
    public class ScrollRectEnsureVisible : MonoBehaviour
    {
        [SerializeField] private RectTransform content;

        public void CenterOnItem(RectTransform target)
        {
            content.position += transform.position - target.position;
        }
    }
}
