using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


/// <summary>
/// A button that hands its TreatmentType to the main scene when clicked.
/// </summary>
public class TrainType : MonoBehaviour
{
    public int TrainIndex;
    public int TreatmentType;
    public MainScene mainScene;

    // Start is called before the first frame update
    void Awake()
    {
    }
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Only TreatmentType is passed on; TrainIndex is not read here.
    /// </summary>
    public void TrainTypeChange()
    {
        mainScene.OnTrainTypeButtonClick(TreatmentType);
    }
}
