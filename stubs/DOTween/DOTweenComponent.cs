// Stand-in for DOTween's DG.Tweening.Core.DOTweenComponent: the hidden updater made on the first tween
// ("[DOTween]", kept across scene loads). Its Update advances every live tween by Time.deltaTime, so
// Time.timeScale = 0 halts tweens as it does in Unity.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent instance;
        static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (instance == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(tween);
        }

        void Update()
        {
            foreach (var tween in tweens.ToArray())
            {
                if (tween.killed) continue;
                try { tween.Advance(Time.deltaTime); }
                catch (Exception e) { tween.killed = true; Debug.LogException(e); }
            }
            tweens.RemoveAll(t => t.killed);
        }

        // The tweens go with their updater (the host tearing the engine down).
        void OnDestroy() => tweens.Clear();
    }
}
