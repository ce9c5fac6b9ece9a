using DeadlyRun.UI.Game.Hitlist.HitEvents;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Game.Hitlist
{
    /// <summary>
    /// The race screen's feed of hits: a row per event, newest last, each gone after its lifetime, and the oldest
    /// dropped beyond the capacity.
    /// </summary>
    public class HitList : MonoBehaviour
    {
        /// <summary>A row: its text, and the icon on a child.</summary>
        [SerializeField] private Text rowPrefab;

        [SerializeField] private int capacity = 3;
        [SerializeField] private float lifetime = 4f;

        public void AddEvent(HitEvent hitEvent)
        {
            var row = Instantiate(rowPrefab, transform);
            row.text = hitEvent.Target == null ? hitEvent.Actor : hitEvent.Actor + " > " + hitEvent.Target;
            row.GetComponentInChildren<Image>().sprite = hitEvent.Icon;
            Destroy(row.gameObject, lifetime);
            if (transform.childCount > capacity)
            {
                DestroyImmediate(transform.GetChild(0).gameObject);
            }
        }
    }
}
