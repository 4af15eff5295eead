/*
 * Holds process-wide training and session values as static fields that other code reads and writes
 * directly, with no loading or saving here. CopyCheck hands out a separate AdjuectData built from
 * the shared data object, so callers can change it without touching data.
 */
using UnityEngine;
using FenviRenV2.Engine;

public static class GameParam
{
    public static float colorIntensity;
    public static float sameTimeVal;
    public static float residueDays = 5f;
    public static int userLife;
    public static float stereopsis = 0;
    public static float fusionVisualSet = 0;
    public static float fusionOpticDispersion = 0;
    public static float jh_training_initial_value = 0;
    public static float sk_training_initial_value = 0;
    public static int onlineInspectionCycle = 30;
    public static bool forcedTerminationGame = true;
    public static int enableLog = 0;
    public static float visionValue = 5;
    public static int treatCount = 2;
    public static int loginNumber = 200;
    public static int bl_SanKai = 1;
    public static int bl_JiHe = 1;
    public static int fuseType = 2;
    public static string updateClient;
    public static int todayFinishCount = 0;
    public static int loginCount = 0;
    public static int userCount = 0;
    public static int maxPalyCount = 0;

    /// <summary>
    /// Every NeedCheck_ and NeedUpdate_ flag starts true, and nothing in this class changes them.
    /// </summary>
    public static bool NeedCheck_SimultaneousVision = true;
    public static bool NeedCheck_FusionVision = true;
    public static bool NeedCheck_Stereopsis = true;
    public static bool NeedCheck_Visual = true;

    public static bool NeedUpdate_SimultaneousVision = true;
    public static bool NeedUpdate_FusionVision = true;
    public static bool NeedUpdate_Stereopsis = true;
    public static bool NeedUpdate_Visual = true;

    public static bool IsTipsEyeRule = false;

    public static TreatManager.AdjuectData data;

    public static TreatManager.AdjuectData CopyCheck()
    {
        // With no shared data yet, callers get a new default AdjuectData rather than null.
        if (GameParam.data == null)
        {
            return new TreatManager.AdjuectData();
        }

        // Copies the eleven listed fields into a fresh object; reassigning a field on the result
        // leaves GameParam.data unchanged, and fields not listed keep what the constructor gives
        // them.
        return new TreatManager.AdjuectData()
        {
            mode = GameParam.data.mode,
            colorL = GameParam.data.colorL,
            colorR = GameParam.data.colorR,
            mainEye = GameParam.data.mainEye,
            Alpha = GameParam.data.Alpha,
            disPix = GameParam.data.disPix,
            dispersed = GameParam.data.dispersed,
            polymerization = GameParam.data.polymerization,
            E = GameParam.data.E,
            el = GameParam.data.el,
            er = GameParam.data.er
        };
    }
}
