/*
 * A Window-based button that sends clicks to the menu flow controller's back handling. Clicks are
 * ignored while the window is closing. Base Awake runs before the listener is added.
 */
using DeadlyRun.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Windows.Abstract.Menu
{
    [RequireComponent(typeof(Button))]
    public class BackButton : Window
    {
        private Button button;

        public override void Awake()
        {
            base.Awake();
            button = GetComponent<Button>();
            button.onClick.AddListener(() =>
            {
				if (!isClosing)
				{
					GameGlobalMonoBehaviour<MenuFlowController>.Instance.OnBackClicked();
				}
            });
        }
    }
}
