/*
 * Editor-set sprites for Texturer: Platos supplies a random top sprite, and Ground, Bottom, Left
 * and Right supply one sprite each.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.Levels.Texturing
{
    public class PlatformTextures : MonoBehaviour
    {
        [EditorAssigned]
        public List<Sprite> Platos;

        [EditorAssigned]
        public Sprite Ground;

        [EditorAssigned]
        public Sprite Bottom;

        [EditorAssigned]
        public Sprite Left;

        [EditorAssigned]
        public Sprite Right;
    }
}
