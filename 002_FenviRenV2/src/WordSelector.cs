using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Translates a UI Text once per language the first time it is enabled. A zero font size or line
/// spacing keeps the value set in the editor.
/// </summary>
public class WordSelector : MonoBehaviour {

    public int font_size_cn = 0;
    public int font_size_en = 0;

    public float line_spacing_cn = 0;
    public float line_spacing_en = 0;

    public bool loaded_cn = false;
    public bool loaded_en = false;

	void Start () {

	}

    void OnEnable(){
        Text txt = this.GetComponent<Text>();

        if (TipsController.curr_words_key == "cn" && this.loaded_cn == false)
        {
            // The text already shown is used as the lookup key, so it must stay in its source form
            // until it is translated.
            string text = TipsController.Text(txt.text);
            txt.text = text;

            if (this.font_size_cn != 0)
            {
                txt.fontSize = this.font_size_cn;
            }

            if (this.line_spacing_cn != 0)
            {
                txt.lineSpacing = this.line_spacing_cn;
            }

            // The loaded flag stops a second translation when the object is enabled again.
            this.loaded_cn = true;
        }

        if (TipsController.curr_words_key == "en" && this.loaded_en == false)
        {
            string text = TipsController.Text(txt.text);
            txt.text = text;

            if(this.font_size_en != 0)
            {
                txt.fontSize = this.font_size_en;
            }

            if (this.line_spacing_en != 0)
            {
                txt.lineSpacing = this.line_spacing_en;
            }

            this.loaded_en = true;
        }
    }

	// Update is called once per frame
	void Update () {
	
	}
}
