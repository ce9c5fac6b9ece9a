/*
 * Makes a button close the in-game exit window through the game UI of the scene controller
 * singleton.
 */
using DeadlyRun.UI.Game;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace DeadlyRun.UI.Controls
{
    [RequireComponent(typeof(Button))]
    public class CloseExitWindowButton : MonoBehaviour
    {
        [UsedImplicitly]
        public void Start()
        {
            GetComponent<Button>().onClick.AddListener(() => SingletonMonoBehaviour<GameSceneController>.Instance.GameUi.CloseExitWindow());
        }
    }
}
