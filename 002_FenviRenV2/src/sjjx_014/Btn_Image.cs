/*
 * Image_Change first resets each button registered on Btn_Controller.instans to the sprite at the
 * same index, then shows this button's own Btn_ima so only it stands out. sprites needs at least
 * as many entries as buttons.
 */
using UnityEngine;
using UnityEngine.UI;
namespace sjjx_014
{
    public class Btn_Image : MonoBehaviour
    {
        public Sprite Btn_ima;
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void Image_Change()
        {
            for (int i = 0; i < Btn_Controller.instans.buttons.Count; i++)
            {

                Btn_Controller.instans.buttons[i].GetComponent<Image>().sprite = Btn_Controller.instans.sprites[i];


            }
            GetComponent<Image>().sprite = Btn_ima;
        }
    }
}
