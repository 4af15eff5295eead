/*
 * Describes one layer drawn by RandomPoint: its sprite, placement, rotation and horizontal offset,
 * plus the left and right Image and RectTransform that RandomPoint fills in when it builds the
 * layer.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace FenviRenV2.Bahaviour
{
    [Serializable]
    public class RandomImage
    {
        public bool activeSelf = true;
        public Sprite texture;
        public Vector2 position;
        public Vector2 size;
        public float offset;//偏移量
        public float eulerAngles;
        public bool is_Screen;
        [HideInInspector]
        public Image imageL;
        [HideInInspector]
        public Image imageR;
        [HideInInspector]
        public RectTransform rectTransformL;
        [HideInInspector]
        public RectTransform rectTransformR;
    }
}
