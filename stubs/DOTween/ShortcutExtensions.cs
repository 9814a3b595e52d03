// Stand-in for DOTween (DG.Tweening): the DO* shortcuts on Transform and SpriteRenderer that the
// game calls, and DOKill.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var from = target.position;
                return p => target.position = Vector3.LerpUnclamped(from, endValue, p);
            });
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.position.x;
                return p => { var v = target.position; v.x = from + (endValue - from) * p; target.position = v; };
            });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.position.y;
                return p => { var v = target.position; v.y = from + (endValue - from) * p; target.position = v; };
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.localPosition.y;
                return p => { var v = target.localPosition; v.y = from + (endValue - from) * p; target.localPosition = v; };
            });
        }

        /// <summary>Moves to endValue along numJumps arcs of height jumpPower (linear in time).</summary>
        public static Tweener DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            // This stub returns a single Tweener that adds a sine arc to a straight move, whereas
            // DOTween's DOLocalJump returns a Sequence.
            return new Tweener(target, duration, () =>
            {
                var from = target.localPosition;
                return p => target.localPosition = Snap(Vector3.LerpUnclamped(from, endValue, p)
                    + Vector3.up * jumpPower * Mathf.Sin(Mathf.PI * (p * numJumps % 1f)), snapping);
            }).SetEase(Ease.Linear);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var from = target.localScale;
                return p => target.localScale = Vector3.LerpUnclamped(from, endValue, p);
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>Fast: to the euler angles by the shortest way; LocalAxisAdd: adds endValue to the local rotation.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(target, duration, () =>
            {
                if (mode == RotateMode.LocalAxisAdd)
                {
                    var local = target.localRotation;
                    return p => target.localRotation = local * Quaternion.Euler(endValue * p);
                }
                var from = target.eulerAngles;
                var by = new Vector3(Wrap(endValue.x - from.x), Wrap(endValue.y - from.y), Wrap(endValue.z - from.z));
                return p => target.rotation = Quaternion.Euler(from + by * p);
            });
        }

        /// <summary>Shakes around the start position with a random offset that fades to nothing (a new one each frame).</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness, bool snapping)
        {
            // This stub ignores vibrato and randomness and picks a new direction every frame. In
            // DOTween, vibrato sets how many shakes happen and randomness sets how far their
            // directions spread.
            return new Tweener(target, duration, () =>
            {
                var from = target.position;
                return p => target.position = Snap(from + (Vector3)Random.insideUnitCircle.normalized * strength * (1f - p), snapping);
            });
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var from = target.color;
                return p => target.color = Color.Lerp(from, endValue, p);
            });
        }

        /// <summary>Kills the target's tweens (complete: ends them at their final value first); answers how many.</summary>
        public static int DOKill(this Component target, bool complete)
        {
            return Tweener.KillAll(target, complete);
        }

        static float Wrap(float angle)
        {
            angle %= 360f;
            return angle > 180f ? angle - 360f : angle < -180f ? angle + 360f : angle;
        }

        static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;
        }
    }
}
