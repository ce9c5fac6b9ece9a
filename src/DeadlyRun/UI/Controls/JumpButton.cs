/*
 * Links a press-and-release control to jump commands and animates the button whenever the local
 * player jumps. Press and release both go through CheckPlayer first, which finds the local player
 * and subscribes to its jump event the first time one exists. The event is unsubscribed when the
 * button is destroyed. The Space key gives the same press and release.
 */
using DeadlyRun.Assets.Source.Base.Utils;
using DeadlyRun.Game.Players;
using DeadlyRun.UI.Game;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.EventSystems;
using Utils;

namespace DeadlyRun.UI.Controls
{
    public class JumpButton : MonoBehaviour
    {
        [SerializeField] [EditorAssigned] private InputHandler inputHandler;
        [SerializeField] [EditorAssigned] private PressUnpressHandler longPress;
        [SerializeField] [EditorAssigned] private GameObject buttonArt;

        private PlayerController player;

        [UsedImplicitly]
        public void Awake()
        {
            // Handlers are registered in Awake, so presses work before Start.
            longPress.Pressed.AddListener(OnPressed);
            longPress.Unpressed.AddListener(OnUnpressed);
        }

        private void OnUnpressed()
        {
            CheckPlayer();
            
            inputHandler.JumpEnd();
        }

        private void OnPressed()
        {
            CheckPlayer();
            
            inputHandler.JumpBegin();
        }

        private void CheckPlayer()
        {
            // While the scene has no local player yet, the lookup is retried on each press. Once
            // the player is cached, the subscription happens only once.
            if (player == null)
            {
                player = SingletonMonoBehaviour<GameSceneController>.Instance.LocalPlayer;

                if (player != null)
                {
                    player.PlayerJumped += OnPlayerJumped;
                }
            }
        }

        private void OnPlayerJumped()
        {
            // Completing any earlier punch first brings the art back to its rest position, so the
            // new 20-unit downward punch does not stack and drift.
            buttonArt.transform.DOComplete();
            buttonArt.transform.DOPunchPosition(new Vector3(0, -20f), .4f, 10, 1f);
            
            // A shake still running ends first, so the new one starts and ends upright.
            transform.DOComplete();
            transform.DOShakeRotation(.8f, Vector3.forward * 3f, 10, 90f);
        }

        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        [UsedImplicitly]
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                OnPressed();
            }

            if (Input.GetKeyUp(KeyCode.Space))
            {
                OnUnpressed();
            }
        }


        [UsedImplicitly]
        private void OnDestroy()
        {
            if (player != null)
            {
                // Removes the handler so the player's event no longer reaches this destroyed
                // button.
                player.PlayerJumped -= OnPlayerJumped;
            }
        }
    }
}
