using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Windows.Levels
{
    /// <summary>
    /// The map list: a random map, then the race levels. A choice selects the level and the menu goes back.
    /// </summary>
    public class SelectLevelWindow : Window
    {
        [SerializeField, EditorAssigned] private Button mapPrefab;
        [SerializeField, EditorAssigned] private Transform maps;

        public override void Awake()
        {
            Add("Random map", null);
            MenuFlowController.Levels.ForEach(level => Add(level, level));
        }

        private void Add(string text, string level)
        {
            var map = Instantiate(mapPrefab, maps);
            map.GetComponentInChildren<Text>().text = text;
            map.onClick.AddListener(() =>
            {
                MenuFlowController.Instance.SelectLevel(level);
                MenuFlowController.Instance.OnBackClicked();
            });
        }
    }
}
