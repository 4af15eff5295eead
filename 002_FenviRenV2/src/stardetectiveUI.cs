/*
 * On each enable, points the UIFrame quit button at a handler that saves through
 * Edata.save_stardetective and returns to the main game. Removing the listeners first stops
 * repeated enables from stacking handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using FenviRenV2.Engine.UI;
using DG.Tweening;

public class stardetectiveUI : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }
    private void OnEnable()
    {
        UIFrameEventAction ui = transform.parent.parent.Find("UIFrame").GetComponent<UIFrameEventAction>();
        ui.QuitGame.GetComponent<Button>().onClick.RemoveAllListeners();
        ui.QuitGame.GetComponent<Button>().onClick.AddListener(()=>
        {
            Edata.save_stardetective();
            ui.BackMainGame();
        });
    }

    // Update is called once per frame
    void Update()
    {

    }
}
