/*
 * Lazily created singleton that plays a clip once at the main camera's position. The volume is
 * parsed from the stored Sound_Sound setting, with "0" passed as the fallback.
 */
using UnityEngine;

namespace sjjx_004
{
    public class AudiManager
    {
        private static AudiManager instance;
        public static AudiManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new AudiManager();
                }
                return instance;
            }
        }
        public void PlayAudio(AudioClip ac)
        {
            AudioSource.PlayClipAtPoint(ac, Camera.main.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
        }
    }
}
