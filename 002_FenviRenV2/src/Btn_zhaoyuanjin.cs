/*
 * Wires each button's click into the matching game. A click before ShaderControoler_zhaoxiangotong
 * has started shows a prompt and reports an invalid click. Otherwise, while no answer is pending,
 * the button's index is compared with the center sprite's index. The result then goes to Correct
 * or Wrong on both singletons.
 */
using UnityEngine;
using UnityEngine.UI;

public class Btn_zhaoyuanjin : MonoBehaviour
{
    public int index;

    GameController_zhaoxiangtong game;
    ShaderControoler_zhaoxiangotong shader;

    // Start is called before the first frame update
    void Start()
    {
        // Both singletons are set in their controllers' Awake, which Unity runs before any Start,
        // so they exist here.
        game = GameController_zhaoxiangtong.instance;
        shader = ShaderControoler_zhaoxiangotong.instance;


        if (gameObject.GetComponent<Button>() != null)
        {
            GetComponent<Button>().onClick.AddListener(() =>
            {
                if (!shader.isStart)
                {
                    shader.Text_Tip01.text = TipsController.Text("请先点击 散开/集合按钮");
                    game.inValidClick.InValid();
                    return;
                }
                shader.Text_Tip01.text = TipsController.Text("请点击与中间图案相同的图案!");

                Debug.Log("click  image");
                // isClick blocks repeated answers until RefreshAnimal clears it, and both Correct
                // and Wrong call RefreshAnimal.
                if (!game.isClick)
                {
                    game.isClick = true;

                    if (index == game.centerAnimal.GetComponent<CenterAnimal_zhaoxiangtong>().index)
                    {
                        game.Correct();
                        shader.CurrectEvent();
                    }
                    else
                    {
                        game.Wrong();
                        shader.WrongEvent();
                    }
                }
                
                
                
            });
        }
    }

}
