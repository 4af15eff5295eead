using UnityEngine;

public class AudioScoreCon_zhaoxiangtong : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // A stored volume that is not numeric throws here.
        Camera.main.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_BG", "0"));
        FenviRenV2.Engine.TreatManager.LastGameScore = 0;
    }
}
