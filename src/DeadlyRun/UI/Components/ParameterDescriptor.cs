/*
 * Fills one row that describes an effect: the parameter's icon, its localized description and the
 * effect value as a signed percentage.
 */
using DeadlyRun.Configs;
using DeadlyRun.Core.Players;
using DeadlyRun.Game.Players.Rewards;
using DeadlyRun.Tools;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Components
{
    public class ParameterDescriptor : MonoBehaviour
    {
        [SerializeField, EditorAssigned]
        private Image icon;

        [SerializeField, EditorAssigned]
        private Text description;

        [SerializeField, EditorAssigned]
        private Text value;

        public void Init(Effect effect)
        {
            icon.sprite = Icons.GetParameterIcon(effect.Parameter);
            description.SetLocalizedText(effect.Parameter.Description());
            // A parameter whose Sign is not positive gets a minus; the "##" format rounds away
            // decimals, so 12.6 shows as "13%" or "-13%".
            var sign = effect.Parameter.Sign() > 0 ? "" : "-";
            value.text = $"{sign}{effect.Value:##}%";
        }
    }
}
