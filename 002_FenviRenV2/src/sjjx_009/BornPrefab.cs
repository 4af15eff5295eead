/*
 * Spawns one fish under parent per call. It rolls a direction, one of five types and a height 0 to
 * 50 above the left or right spawn point. It then sets the fish's type, its score from Constans
 * and a speed from 100 to 200, and turns on its movement. fishArr needs at least five prefabs,
 * each with a Fish component.
 */
using UnityEngine;

namespace sjjx_009
{
    public class BornPrefab : MonoBehaviour
    {
        public Transform bornLeft;
        public Transform bornRight;

        public GameObject[] fishArr;

        public Transform parent;
        public void BornFish()
        {
            int random = Random.Range(0, 2);
            int fishType = Random.Range(0, 5);
            float bornPos = Random.Range(0f, 50f);

            GameObject goFish = Instantiate(fishArr[fishType], parent);
            if (goFish == null)
            {
                Debug.LogError("GameObject is Null");
                return;
            }
            Fish fish = goFish.GetComponent<Fish>();
            fish.moveType = random;
            fish.FishType = fishType;
            if (fish.moveType == 0)
            {
                goFish.transform.position = new Vector3(bornLeft.position.x, bornLeft.position.y + bornPos, bornLeft.position.z);
                // Fish.Update translates in the fish's own space, so this Y turn also flips the
                // direction it swims.
                goFish.transform.Rotate(0, 180, 0);
            }
            else
            {
                goFish.transform.position = new Vector3(bornRight.position.x, bornRight.position.y + bornPos, bornRight.position.z);
            }

            switch (fish.FishType)
            {
                case 0:
                    fish.score = Constans.FishScore0;
                    break;
                case 1:
                    fish.score = Constans.FishScore1;
                    break;
                case 2:
                    fish.score = Constans.FishScore2;
                    break;
                case 3:
                    fish.score = Constans.FishScore3;
                    break;
                case 4:
                    fish.score = Constans.FishScore4;
                    // Type 4 gets one more Y turn. With moveType 0 that makes 360 degrees, leaving
                    // the fish unturned, and with moveType 1 it makes 180.
                    goFish.transform.Rotate(0, 180, 0);
                    break;
            }
            fish.moveSpeed = Random.Range(100f, 200f);

            fish.isFishing = true;
        }
    }
}
