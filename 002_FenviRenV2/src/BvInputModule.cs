/*
 * Adds gaze input on top of the standard input module. After the normal Process, while BVEyeTracer
 * is tracing, it builds a left-button pointer at tracerX and tracerY and raycasts it. It then
 * sends enter and exit events for the hit objects, plus dwell-based down, up and click events.
 * Each hit object gets an EyeTracerTarget whose timer grows while it is hit and shrinks while it
 * is not: reaching t_click fires a click, and dropping below zero cancels it. The highest dwell
 * ratio among tracked buttons is published as clickRingProcess, which BVEyeTracer turns into the
 * ring colour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BvInputModule : StandaloneInputModule
{
    public BVEyeTracer eyeTracer;

    /// <summary>
    /// Dwell record for one gazed object. Its t_click holds accumulated seconds of gaze, compared
    /// against the module's t_click threshold.
    /// </summary>
    public class EyeTracerTarget {
        public GameObject gameObject;
        public float      t_click;
    }

    public List<GameObject>        pointer_enter_curr_list = new List<GameObject>();
    public List<GameObject>        pointer_enter_prev_list = new List<GameObject>();
    public List<GameObject>        pointer_exit_list       = new List<GameObject>();
    /// <summary>
    /// Seconds of gaze needed for a click. At 60 frames per second the default 0.1 is reached after
    /// about 6 frames.
    /// </summary>
    public float                   t_click                 = 0.1f;
    public List<EyeTracerTarget>   targets                 = new List<EyeTracerTarget>();
    public List<EyeTracerTarget>   targetsFire             = new List<EyeTracerTarget>();
    public List<EyeTracerTarget>   targetsCancel           = new List<EyeTracerTarget>();
    public List<EyeTracerTarget>   targetsDown             = new List<EyeTracerTarget>();
    public static float            clickRingProcess        = 0;

    public override void Process()
    {
        base.Process();
        ProcessEyeTracerInput();
    }

    void ProcessEyeTracerInput()
    {
        if (!BVEyeTracer.ctx.isTrace)
            return;

        // A fresh PointerEventData is built each frame, so no pointer state carries over between
        // frames.
        PointerEventData data = new PointerEventData(eventSystem);
        data.position = new Vector2(BVEyeTracer.tracerX, BVEyeTracer.tracerY);
        data.eligibleForClick = true;
        data.button = PointerEventData.InputButton.Left;
        List<RaycastResult> raycastResults = new List<RaycastResult>();
        eventSystem.RaycastAll(data, raycastResults);
        PointerEnterAndExit(data, raycastResults);
        PointerClick(data, raycastResults);
    }

    void PointerEnterAndExit(PointerEventData pointer, List<RaycastResult> raycastResults)
    {
        // Last frame's hits become the previous list. Any object in it that is missing from this
        // frame's hits gets pointerExit.
        pointer_enter_prev_list.Clear();
        pointer_exit_list.Clear();

        foreach (var go in pointer_enter_curr_list)
        {
            pointer_enter_prev_list.Add(go);
        }
        pointer_enter_curr_list.Clear();
        foreach (var it in raycastResults)
        {
            pointer_enter_curr_list.Add(it.gameObject);
        }

        foreach (var go_prev in pointer_enter_prev_list)
        {
            bool add = true;
            foreach (var go_curr in pointer_enter_curr_list)
            {
                if (go_prev == go_curr)
                {
                    add = false;
                    break;
                }
            }
            if (add)
            {
                pointer_exit_list.Add(go_prev);
            }
        }

        // pointerEnter goes to every current hit on every frame, not only on first entry.
        foreach (var it in pointer_enter_curr_list)
        {
            ExecuteEvents.ExecuteHierarchy(it.gameObject, pointer, ExecuteEvents.pointerEnterHandler);
        }
        foreach (var it in pointer_exit_list)
        {
            ExecuteEvents.ExecuteHierarchy(it.gameObject, pointer, ExecuteEvents.pointerExitHandler);
        }
    }

    void PointerClick(PointerEventData pointer, List<RaycastResult> raycastResults)
    {
        targetsFire.Clear();
        targetsCancel.Clear();
        targetsDown.Clear();
        foreach (var it in targets)
        {
            var find = false;
            foreach (var it2 in raycastResults)
            {
                if (it.gameObject == it2.gameObject)
                {
                    find = true;
                    break;
                }
            }
            if (false == find)
            {
                // Off-gaze decay is a quarter of the gain rate. A target at 0.05 s needs about 0.2
                // s away to fall below 0 and be cancelled.
                it.t_click -= Time.deltaTime * 0.25f;
            }
        }

        foreach (var it in raycastResults)
        {
            var find = false;
            foreach (var it2 in targets)
            {
                if (it.gameObject == it2.gameObject)
                {
                    it2.t_click += Time.deltaTime;
                    find = true;
                    break;
                }
            }
            // A fired target is left out of targets; it comes back only once the gaze has left
            // it for a frame (it is then missing from pointer_enter_prev_list).
            if (false == find && false == pointer_enter_prev_list.Contains(it.gameObject))
            {
                var target = new EyeTracerTarget();
                target.gameObject = it.gameObject;
                target.t_click = 0;
                targets.Add(target);
                // Only new targets get pointerDown, and only once, when they are added.
                targetsDown.Add(target);
            }
        }

        foreach (var it in targets)
        {
            // A target fires after t_click seconds of dwell. A fired or cancelled target is
            // removed, so the next look after the gaze has left it starts over with a fresh down.
            if (it.t_click >= t_click)
            {
                targetsFire.Add(it);
                continue;
            }
            if (it.t_click < 0) {
                targetsCancel.Add(it);
                continue;
            }
        }

        foreach (var it in targetsFire) {
            targets.Remove(it);
        }
        foreach (var it in targetsCancel) {
            targets.Remove(it);
        }

        // Events go out as down, then up for cancels, then click. Objects destroyed or deactivated
        // since they were hit are skipped.
        foreach (var it in targetsDown) {
            if (null != it.gameObject && it.gameObject.activeSelf) {
                ExecuteEvents.ExecuteHierarchy(it.gameObject, pointer, ExecuteEvents.pointerDownHandler);
            }
        }
        foreach (var it in targetsCancel) {
            if (null != it.gameObject && it.gameObject.activeSelf)
            {
                ExecuteEvents.ExecuteHierarchy(it.gameObject, pointer, ExecuteEvents.pointerUpHandler);
            }
        }
        foreach (var it in targetsFire) {
            if (null != it.gameObject && it.gameObject.activeSelf) {
                ExecuteEvents.ExecuteHierarchy(it.gameObject, pointer, ExecuteEvents.pointerClickHandler);
            }
        }

        // Only objects with a Button count for the ring. A fired button pins the value at 1;
        // otherwise the best tracked button gives its ratio, e.g. 0.05 / 0.1 = 0.5.
        Func<EyeTracerTarget, bool> isButton = t => null != t.gameObject && null != t.gameObject.GetComponent<Button>();
        var firedButtons = targetsFire.Where(isButton);
        var trackedButtons = targets.Where(isButton);
        if (firedButtons.Count() > 0)
        {
            clickRingProcess = 1f;
        }
        else if (trackedButtons.Count() > 0)
        {
            clickRingProcess = trackedButtons.Select(t => t.t_click).Max() / t_click;
        }
        else
        {
            clickRingProcess = 0;
        }
    }

    public void OnImage0Click()
    {
    }

    public void OnImage0Enter()
    {
    }

    public void OnImage0Exit()
    {
    }

    IEnumerator SetBlack()
    {
        yield return new WaitForSeconds(1);
    }
}
