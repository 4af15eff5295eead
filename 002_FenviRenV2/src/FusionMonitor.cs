using UnityEngine;

/// <summary>The hidden fusion monitor panel (FusionMonitor.prefab); MoveManager hands itself on to it.</summary>
public class FusionMonitor : MonoBehaviour
{
    public MoveManager move;
}
