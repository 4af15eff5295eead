/*
 * Publishes itself through the static instans once Start runs, holding parallel lists of buttons
 * and their default sprites for Btn_Image.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace sjjx_014
{
    public class Btn_Controller : MonoBehaviour
    {

        public List<Button> buttons;
        public List<Sprite> sprites;

        public static Btn_Controller instans;
        // Use this for initialization
        void Start()
        {
            instans = this;
        }

    }
}
