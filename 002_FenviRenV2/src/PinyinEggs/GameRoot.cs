using UnityEngine;

namespace PinyinEggs
{
    /// <summary>
    /// Root of the pinyin egg game: its one instance, where bullets are born, the egg spawner, the
    /// in-game bar and the game's sounds.
    /// </summary>
    public class GameRoot : MonoBehaviour
    {
        public static GameRoot ins;
        //子弹与击中音效的资源路径
        public static string bn_bullet = "Assets/Res/Prefabs/Other/sjcj_pinyincaidan/bullet.prefab";
        public static string bn_AudioHit = "Assets/Res/Audio/sjcj_pinyincaidan/hit.mp3";

        public Transform bornParent;//子弹父物体
        public BornPrefabs bornPrefabs;//彩蛋与道具
        public UIFrameEventAction ui;
        public AudioClip shoot;
        AudioSource audioSource;

        private void Awake()
        {
            ins = this;
            audioSource = gameObject.AddComponent<AudioSource>();
            audioSource.volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
        }

        /// <summary>Plays the clip at the given asset path.</summary>
        public void UIClickAudio(string path)
        {
            audioSource.PlayOneShot(BundleUnit.LoadBundle<AudioClip>(path));
        }

        public void PlayShoot()
        {
            audioSource.clip = shoot;
            audioSource.Play();
        }

        public void StopAudio()
        {
            audioSource.Stop();
        }
    }
}
