/*
 * Bobs this object up and down forever by tweening its local y by Range relative to where it
 * starts, over 0.5 s each way, then reversing. The default of -20 moves it 20 units down and back.
 */
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.UI.Components
{
    [UsedImplicitly]
    public class ArrowJumper : MonoBehaviour
    {
        /// <summary>
        /// The inspector slider keeps the offset between -30 and 30, and a negative value sends the
        /// first half of each loop downwards.
        /// </summary>
        [SerializeField] [EditorAssigned] [Range(-30.0f, 30.0f)] private float Range = -20f;

        [UsedImplicitly]
        public void Start()
        {
            transform.DOLocalMoveY(Range, .5f)
                .SetRelative()
                .SetEase(Ease.InQuad)
                .SetLoops(-1, LoopType.Yoyo);
        }
    }
}
