/*
 * On every enable, fills the Text with TipsController.softwareLicense and, for the "cn" or "en"
 * key, applies that language's font size; a size of 0 keeps the one set in the editor.
 */
using UnityEngine;
using UnityEngine.UI;

public class Word_XieYi : MonoBehaviour
{
    public int font_size_cn = 0;
    public int font_size_en = 0;

    void OnEnable()
    {
        Debug.Log("WordSelector OnEnable");

        Text txt = this.GetComponent<Text>();
        txt.text = TipsController.softwareLicense;

        if (TipsController.curr_words_key == "cn")
        {
            if (this.font_size_cn != 0)
            {
                txt.fontSize = this.font_size_cn;
            }
        }

        if (TipsController.curr_words_key == "en")
        {
            if (this.font_size_en != 0)
            {
                txt.fontSize = this.font_size_en;
            }
        }
    }
}
