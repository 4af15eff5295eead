/// <summary>
/// The treatment a scene belongs to (SceneInfo.treatmentType); the numbers are the treatment
/// stages (TreatManager.currentStage), in the order of TreatManager.GetCheckSceneType.
/// </summary>
public enum TreatmentType
{
    Main = -1,
    SimultaneousVision = 0,
    FusionVision = 1,
    Stereopsis = 2,
    VisualFineness = 3,
    VisualStimulation = 4,
}
