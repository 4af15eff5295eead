/*
 * Tweens the main camera's orthographic size over half a second, to 14 for a closer view or 18.48
 * for a wider one.
 */
using DG.Tweening;
using UnityEngine;

namespace tss_004
{
    public class CameraManager_ : MonoBehaviour
    {

        private Camera mainCamera;

        void Awake()
        {
            mainCamera = Camera.main;
        }

        public void ZoomIn()
        {
            mainCamera.DOOrthoSize(14, 0.5f);
        }

        public void ZoomOut()
        {
            mainCamera.DOOrthoSize(18.48f, 0.5f);
        }

    }
}
