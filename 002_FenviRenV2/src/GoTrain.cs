using UnityEngine;

/// <summary>
/// Hover swap between two visuals; the mouse events need a Collider on this object.
/// </summary>
public class GoTrain : MonoBehaviour
{
    public GameObject Normal;
    public GameObject Enter;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnMouseEnter()//进入时调用   //当光标移过GUIElement或Collider时它被发送到脚本
    {
        Debug.Log("OnMouseEnter!");
        // Normal and Enter are kept mutually exclusive so only one look is ever shown.
        Normal.SetActive(false);
        Enter.SetActive(true);
    }
    private void OnMouseExit()//离开时调用
    {
        Debug.Log("OnMouseExit!");
        Normal.SetActive(true);
        Enter.SetActive(false);
    }

}
