/*
 * On Start, picks a random index from 0 to 3, renames its GameObject to that digit and shows only
 * the child at that index, so the item needs at least four children. Input_manager compares
 * answers against that name.
 */
using UnityEngine;
using UnityEngine.UI;
namespace sjjx_016
{
    public class Game_Manager : MonoBehaviour
    {

        public int Random_name;
        string Input_name;
        // Use this for initialization
        void Start()
        {
            Random_name = Random.Range(0, 4);
            ChangImage();

        }

        // Update is called once per frame
        void Update()
        {

        }

        //随机一个图片出来
        private void ChangImage()
        {
            name = Random_name.ToString();
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
            transform.GetChild(Random_name).gameObject.SetActive(true);

        }
    }
}
