/*
 * Fills one row of a race results list: the place marker, player name, finishing time, an avatar
 * or a 3D head, and a highlight for the local player. ShowWithAnim slides the row in from 1000
 * units to the right, and HideWithAnim slides it back out before deactivating it.
 */
using DeadlyRun.Tools;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using DeadlyRun.Game.Players;
using DeadlyRun.PlayFabIntegration;
using DeadlyRun.UI.Game;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace DeadlyRun.UI.Components
{
    public class PlaceEntry : MonoBehaviour
    {
        [SerializeField, EditorAssigned] private Image fbAvatar;
        [SerializeField, EditorAssigned] private Transform headParent;
        [SerializeField, EditorAssigned] public Color ColorForLocalPlayer;
        [SerializeField, EditorAssigned] private List<GameObject> numbers;
        [SerializeField, EditorAssigned] private List<GameObject> cups;
        [SerializeField, EditorAssigned] public Text PlayerName;
        [SerializeField, EditorAssigned] public Image PlayerNameBack;
        [SerializeField, EditorAssigned] public Text PlayerTime;
        [SerializeField, EditorAssigned] public AddToFriendsInRaceButton AddButton;

        internal void Init(int place, string playerName, PlayFabFriend user, TimeSpan time, GameObject head, bool isMine)
        {
            AddButton.Init(user);

            if (SingletonMonoBehaviour<GameSceneController>.Instance.GameMode.RaceType == Analytics.RaceType.Arena)
            {
                // place is 1-based, so place 1 enables the first entry; arena races use cups and
                // the other race types use numbers.
                cups[place - 1].SetActive(true);
            }
            else
            {
                numbers[place - 1].SetActive(true);
            }

            PlayerName.text = playerName;
            
            // Uses TimeSpan components: 65.43 s gives Minutes 1, Seconds 5 and Milliseconds 430,
            // shown as "1:05.43" with hundredths from 430/10.
            PlayerTime.text = string.Format("{0:D}:{1:D2}.{2:D2}", time.Minutes, time.Seconds, time.Milliseconds / 10);

            if (user?.fbAvatar != null)
            {
                // The sprite covers the whole avatar texture with its pivot at the bottom-left
                // corner, and the 3D head is hidden.
                var avatar = Sprite.Create(user.fbAvatar,
                    new Rect(0, 0, user.fbAvatar.width, user.fbAvatar.height), Vector2.zero);
                fbAvatar.sprite = avatar;
                head.SetActive(false);
            }
            else
            {
                fbAvatar.gameObject.SetActive(false);
                head.SetActive(true);
                // Without an avatar the given head is moved under headParent with its local values
                // kept, then scaled up 7000 times and turned 270 degrees on Y.
                head.transform.SetParent(headParent, false);
                var s = 7000;
                head.transform.localScale = new Vector3(s, s, s);
                head.transform.rotation = Quaternion.Euler(0, 270, 0);
            }

            if (isMine)
            {
                // The local player's row is 10% larger, and its name background takes
                // ColorForLocalPlayer.
                transform.localScale *= 1.1f;
                PlayerNameBack.color = ColorForLocalPlayer;
            }
        }

        public void ShowWithAnim()
        {
            gameObject.SetActive(true);
            
            // From() makes the tween start 1000 units to the right and end at the current
            // position.
            transform.DOLocalMoveX(transform.localPosition.x + 1000, 0.3f)
                .From()
                .SetEase(Ease.OutBack);
        }

        public void HideWithAnim(float delay = 0f)
        {
            transform.DOLocalMoveX(transform.localPosition.x + 1000, 0.3f)
                .SetDelay(delay)
                .OnComplete(() => gameObject.SetActive(false));
        }
    }
}
