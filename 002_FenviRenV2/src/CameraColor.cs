using UnityEngine;

public class CameraColor : MonoBehaviour
{
    public Material material;
    // Start is called before the first frame update
    void Start()
    {

        // Loads from Resources only when nothing was assigned in the Inspector.
        if (material == null)
        {
            material= Resources.Load<Material>("Material/camera/Camera_Color");
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
