using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hidden fusion monitor panel (FusionMonitor.prefab); MoveManager hands itself on to it. Like
/// VisualCheckMonitor it redraws every frame the engine's values that change while the game runs.
/// </summary>
public class FusionMonitor : MonoBehaviour
{
    public MoveManager move;

    public Text txtOffset;
    public Text txtMaxPolymerization;
    public Text txtMaxDispersed;

    void Update()
    {
        txtOffset.text = $"[偏移 offset] {move.offset} ({move.offset_deg:F1}°)";
        txtMaxPolymerization.text = $"[集合上限 max_polymerization] {move.max_polymerization} (检查 {move.checkData.polymerization})";
        txtMaxDispersed.text = $"[散开上限 max_dispersed] {move.max_dispersed} (检查 {move.checkData.dispersed})";
    }
}
