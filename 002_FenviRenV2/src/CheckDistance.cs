using UnityEngine;

/// <summary>
/// Its Unity callbacks are all empty, so attaching this component adds no behaviour.
/// </summary>
public class CheckDistance : MonoBehaviour
{
    #region[unity-api]
    private void Awake()
    {
    }
    // Use this for initialization
    void Start()
    {
    }
    // Update is called once per frame
    void Update () {

    }
    #endregion
}
