/*
 * Connects one scene's controller to its parts. Awake finds the Model and View components by tag
 * and takes the camera, game and audio managers from this GameObject. Start then builds a state
 * machine from every FSMState_ found in the children and makes the child MenuState_ the current
 * state. RegualtionCan flips a flag and shows or hides TipsPanel to match.
 */
using UnityEngine;
using UnityEngine.UI;
namespace tss_004
{
    public class Ctrl_ : MonoBehaviour
    {
        [HideInInspector]
        public Model_ model;
        [HideInInspector]
        public View_ view;
        [HideInInspector]
        public CameraManager_ cameraManager;
        [HideInInspector]
        public GameManager_ gameManager;
        [HideInInspector]
        public AudioManager_ audioManager;

        /// <summary>
        /// Starts false, so the first RegualtionCan call shows TipsPanel and the next one hides it
        /// again.
        /// </summary>
        bool isRegulation;

        public GameObject TipsPanel;

        private void Awake()
        {
            // FindGameObjectWithTag returns null when no object has the tag, and the GetComponent
            // call on it then throws, so both tagged objects must exist before this Awake runs.
            model = GameObject.FindGameObjectWithTag("Model").GetComponent<Model_>();
            view = GameObject.FindGameObjectWithTag("View").GetComponent<View_>();
            cameraManager = GetComponent<CameraManager_>();
            gameManager = GetComponent<GameManager_>();
            audioManager = GetComponent<AudioManager_>();
        }

        private FSMSystem fsm;

        void Start()
        {
            MakeFSM();
        }

        void Update()
        {
        }

        public void RegualtionCan()
        {
            if (isRegulation)
            {
                isRegulation = false;
            }
            else
            {
                isRegulation = true;
            }
            TipsPanel.SetActive(isRegulation);
        }

        void MakeFSM()
        {
            fsm = new FSMSystem();

            //查找子节点
            foreach (FSMState_ item in GetComponentsInChildren<FSMState_>())
            {
                fsm.AddState(item, this);
            }

            // GetComponentInChildren returns the first MenuState_ in the hierarchy, so that state
            // is current before any input arrives.
            MenuState_ state = GetComponentInChildren<MenuState_>();
            fsm.SetCurrentState(state);
        }

    }
}
