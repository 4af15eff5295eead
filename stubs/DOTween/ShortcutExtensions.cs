// Stand-in for DOTween's shortcut extensions (ShortcutExtensions, DOTweenModuleUI, DOTweenModuleAudio):
// the DO* calls the program makes on Transform, RectTransform and Camera.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Unlike DOTween, whose DOMoveY, DOLocalMoveY, DOAnchorPosX and DOAnchorPosY also take an
        /// optional snapping flag that rounds values to whole numbers, these shortcuts have no such
        /// parameter, so their values are never snapped.
        /// </summary>
        public static Tweener DOMoveY(this Transform target, float endValue, float duration) =>
            new Tweener(target, duration, () =>
            {
                float from = target.position.y;
                return e => { var p = target.position; p.y = Mathf.LerpUnclamped(from, endValue, e); target.position = p; };
            });

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration) =>
            new Tweener(target, duration, () =>
            {
                float from = target.localPosition.y;
                return e => { var p = target.localPosition; p.y = Mathf.LerpUnclamped(from, endValue, e); target.localPosition = p; };
            });

        /// <summary>World rotation to the given euler angles by the shortest way (RotateMode.Fast).</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration) =>
            new Tweener(target, duration, () =>
            {
                Quaternion from = target.rotation, to = Quaternion.Euler(endValue);
                return e => target.rotation = e >= 1f ? to : Quaternion.Slerp(from, to, e);
            });

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            new Tweener(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return e => target.localScale = Vector3.LerpUnclamped(from, endValue, e);
            });

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration) =>
            new Tweener(target, duration, () =>
            {
                float from = target.orthographicSize;
                return e => target.orthographicSize = Mathf.LerpUnclamped(from, endValue, e);
            });
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration) =>
            new Tweener(target, duration, () =>
            {
                float from = target.anchoredPosition.x;
                return e => target.anchoredPosition = new Vector2(Mathf.LerpUnclamped(from, endValue, e), target.anchoredPosition.y);
            });

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration) =>
            new Tweener(target, duration, () =>
            {
                float from = target.anchoredPosition.y;
                return e => target.anchoredPosition = new Vector2(target.anchoredPosition.x, Mathf.LerpUnclamped(from, endValue, e));
            });
    }

    /// <summary>Named by a `using static` in DropdownServer; the program calls none of its audio tweens.</summary>
    public static class DOTweenModuleAudio { }
}
