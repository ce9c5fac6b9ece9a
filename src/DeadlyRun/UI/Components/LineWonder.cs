/*
 * Moves the object back and forth along its local X axis forever, from its start position to
 * offset units to the right and back, each leg taking duration seconds.
 */
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.UI.Components
{
    public class LineWonder : MonoBehaviour
    {
        [SerializeField, EditorAssigned, Range(0, 2000)]
        private int offset;

        [SerializeField, EditorAssigned]
        private float duration;
        
        public void Start()
        {
            var x = transform.localPosition.x;

            transform.DOLocalMoveX(x + offset, duration)
                .SetLoops(-1, LoopType.Yoyo);
        }
    }
}
