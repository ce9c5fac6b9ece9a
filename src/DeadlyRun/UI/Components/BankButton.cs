/*
 * Makes a button open the bank for one currency: on click it passes the inspector-chosen currency
 * to the menu state machine's bank handler.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using DeadlyRun.Game.Players.Wallet;
using DeadlyRun.Utils;

namespace DeadlyRun.UI.Components
{

    [RequireComponent(typeof(Button))]
    public class BankButton : MonoBehaviour
    {
        [SerializeField]
        [EditorAssigned]
        private CurrencyType currency;

        public void Start()
        {
            // The lambda looks up the menu flow controller on every click, so it only has to exist
            // when the button is pressed.
            GetComponent<Button>().onClick.AddListener(
                () => GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.OnBankClicked(currency)
            );

        }

    }

}
