/*
 * A button that raises ButtonPressed on its first click only. The pressed flag is never reset
 * here. The event starts with an empty handler, so raising it needs no null check.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Windows.Abstract.Menu
{
    [RequireComponent(typeof(Button))]
    public class NavigationButton : Window
    {
        private Button button;
        private bool pressed;

        public override void Awake()
        {
            base.Awake();
            button = GetComponent<Button>();
            button.onClick.AddListener(Pressed);
        }

        public event Action ButtonPressed = () => { };

        private void Pressed()
        {
            if (pressed)
                return;
            pressed = true;
            ButtonPressed();
        }
    }
}
