/*
 * Slides this object sideways to follow the mouse: it copies the x of the ray hit on the collider
 * named "BackGround" and keeps its own y and z.
 */
using UnityEngine;

namespace sjjx_005
{
    public class RingMoveWithMouse_sjjx_005 : MonoBehaviour
    {

        // Update is called once per frame
        void Update()
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hitInfo;
            if (Physics.Raycast(ray, out hitInfo))
            {

                // If any other collider is hit first, the object stays where it is for that frame.
                if (hitInfo.collider.name == "BackGround")
                {
                    gameObject.transform.position = new Vector3(hitInfo.point.x, transform.position.y, transform.position.z);
                }
            }
        }
    }
}
