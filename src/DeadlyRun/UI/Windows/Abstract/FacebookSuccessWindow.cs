/*
 * Facebook message window that shows a user name and runs an optional callback after Ok.
 */
using DeadlyRun.Analytics;
using DeadlyRun.Core.Social.Facebook;
using DeadlyRun.Tools;
using DeadlyRun.UI.Windows.AdCenter;
using DeadlyRun.UI.Windows.Levels;
using JetBrains.Annotations;
using System;
using UnityEngine;
using UnityEngine.UI;
using DeadlyRun.UI.Windows.MainWindow;

namespace DeadlyRun.UI.Windows.Abstract
{
    public class FacebookSuccessWindow : FacebookMessageWindow
    {
        public void Init(string fbName, FacebookWindow parent, Action callback, bool alignCenter = false)
        {
            // Calls the base Init to store the parent window and optionally center this one.
            this.Init(parent, alignCenter);
            this.username.text = fbName;
            this.callback = callback;
        }

        [UsedImplicitly]
        public override void Ok()
        {
            // The callback runs after the parent is restored and this window has been asked to
            // close; a null callback is skipped.
            base.Ok();
            if (this.callback != null)
            {
                this.callback();
            }
        }

        [SerializeField]
        [EditorAssigned]
        private Text username;

        private Action callback;
    }
}
