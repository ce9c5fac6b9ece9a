/*
 * Shows a player's place as a sprite chosen from an ordered list, with an optional punch animation
 * and a gold tint for first place. Place 0 hides the image.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Components
{
    public class BigNumberForPlace : MonoBehaviour
    {
        [SerializeField]
        public List<Sprite> Numbers;
        
        [SerializeField]
        public int CurrentNumber;

        [SerializeField]
        public Image NumberImage;

        private int prevPlace;

        public void SetNumber(int number, bool animate = false, bool colorize = false)
        {
            // Zero means no place to show, so the image is hidden and every other step is skipped,
            // which leaves CurrentNumber and the sprite as they were.
            if (number == 0)
            {
                NumberImage.enabled = false;
                return;
            }
            NumberImage.enabled = true;
            
            if (animate)
            {
                // Running tweens are completed first, so the new punch starts from the resting
                // scale.
                transform.DOKill(true);
                if (number == 1)
                    transform.DOPunchScale(new Vector3(1.2f, 1.2f), .7f, 2);
                else
                {
                    // CurrentNumber still holds the previous place here, so a smaller number means
                    // the player moved up. For example, going from 4 to 2 gives the larger punch.
                    if (number <  CurrentNumber)
                        transform.DOPunchScale(new Vector3(0.8f, 0.8f), .5f, 2);
                    else
                    {
                        transform.DOPunchScale(new Vector3(0.2f, 0.2f), .3f, 2);
                    }
                }
            }
            
            
            if (number < 1 || number > Numbers.Count)
            {
                Debug.LogError($"Some strange things happen. Current place of some player is {number}. Showing clamped number to player instead.");
            }

            // The place is clamped into 1..Numbers.Count. With 8 sprites, 12 shows sprite index 7
            // and -3 shows index 0.
            CurrentNumber = Mathf.Min(Mathf.Max(number, 1), Numbers.Count);
            NumberImage.sprite = Numbers[CurrentNumber - 1];
            // The gold tint looks at the raw number, so a clamped out-of-range value never turns
            // gold.
            if (colorize && number == 1)
                NumberImage.color = new Color32(255, 217, 0, 255);
            else
            {
                NumberImage.color = Color.white;
            }
        }
    }
}
