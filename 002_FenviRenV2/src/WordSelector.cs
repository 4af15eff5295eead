using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Translates a UI Text from its first text when it is enabled in a language other than the one it
/// shows. A zero font size or line spacing keeps the value set in the editor.
/// </summary>
public class WordSelector : MonoBehaviour {

    public int font_size_cn = 0;
    public int font_size_en = 0;

    public float line_spacing_cn = 0;
    public float line_spacing_en = 0;

    public bool loaded_cn = false;
    public bool loaded_en = false;

    // The text as first shown, the lookup key for every language.
    string source_text;

	void Start () {

	}

    void OnEnable(){
        Text txt = this.GetComponent<Text>();
        if (this.source_text == null)
        {
            this.source_text = txt.text;
        }

        if (TipsController.curr_words_key == "cn" && this.loaded_cn == false)
        {
            txt.text = TipsController.Text(this.source_text);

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
            this.loaded_en = false;
        }

        if (TipsController.curr_words_key == "en" && this.loaded_en == false)
        {
            txt.text = TipsController.Text(this.source_text);

            if(this.font_size_en != 0)
            {
                txt.fontSize = this.font_size_en;
            }

            if (this.line_spacing_en != 0)
            {
                txt.lineSpacing = this.line_spacing_en;
            }

            this.loaded_en = true;
            this.loaded_cn = false;
        }
    }

	// Update is called once per frame
	void Update () {
	
	}
}
