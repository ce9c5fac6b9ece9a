using System.Collections.Generic;
using System.Linq;
using DeadlyRun.Game.Players;
using UnityEngine;

namespace DeadlyRun.UI.Game
{
    /// <summary>
    /// The race's progress bar: an icon per player (the local player's its own) along the line, as far along as the
    /// player is from the level's start to its finish; a player's icon goes with the player.
    /// </summary>
    public class HUDTimeLine : MonoBehaviour
    {
        [SerializeField] private RectTransform line;
        [SerializeField] private RectTransform iconPrefab;
        [SerializeField] private RectTransform localIconPrefab;

        private readonly Dictionary<PlayerController, RectTransform> icons = new Dictionary<PlayerController, RectTransform>();
        private float startX;
        private float finishX;

        public void Init(float levelStartX, float levelFinishX)
        {
            startX = levelStartX;
            finishX = levelFinishX;
        }

        public void AddIcon(PlayerController player, bool isLocalPlayer)
        {
            icons[player] = Instantiate(isLocalPlayer ? localIconPrefab : iconPrefab, line);
            Update();
        }

        private void Update()
        {
            foreach (var pair in icons.ToList())
            {
                if (!pair.Key)
                {
                    Destroy(pair.Value.gameObject);
                    icons.Remove(pair.Key);
                    continue;
                }

                var progress = Mathf.InverseLerp(startX, finishX, pair.Key.transform.position.x);
                pair.Value.anchoredPosition = new Vector2((progress - 0.5f) * line.sizeDelta.x, 0);
            }
        }
    }
}
