using System.Collections.Generic;
using UnityEngine;

namespace tss_004
{
    public enum StateID
    {
        Null,
        Menu,
        Play
    }

    public enum Transition
    {
        Null,
        StartButtonClick,
        PauseButtonClick
    }

    /// <summary>
    /// A state of the FSMSystem: its ID, the transitions that lead out of it, and the hooks run on
    /// entering and leaving.
    /// </summary>
    public abstract class FSMState_ : MonoBehaviour
    {
        protected StateID stateID;
        protected Ctrl_ ctrl;
        protected FSMSystem fsm;
        protected Dictionary<Transition, StateID> map = new Dictionary<Transition, StateID>();

        public StateID ID { get { return stateID; } }
        public Ctrl_ CTRL { set { ctrl = value; } }
        public FSMSystem FSM { set { fsm = value; } }

        public void AddTransition(Transition trans, StateID id)
        {
            map[trans] = id;
        }

        /// <summary>The state that trans leads to, or StateID.Null when this state has no such transition.</summary>
        public StateID GetOutputState(Transition trans)
        {
            StateID id;
            return map.TryGetValue(trans, out id) ? id : StateID.Null;
        }

        public virtual void DoBeforeEntering() { }

        public virtual void DoBeforeLeaving() { }
    }

    /// <summary>
    /// Menu state, the first state: the camera zooms out and the menu shows; its start button leads to Play.
    /// </summary>
    public class MenuState_ : FSMState_
    {
        private void Awake()
        {
            stateID = StateID.Menu;
            AddTransition(Transition.StartButtonClick, StateID.Play);
        }

        public override void DoBeforeEntering()
        {
            ctrl.view.ShowMenu();
            ctrl.cameraManager.ZoomOut();
        }

        public override void DoBeforeLeaving()
        {
            ctrl.view.HideMenu();
        }

        public void OnStartButtonClick()
        {
            ctrl.audioManager.PlayCursor();
            fsm.PerformTransition(Transition.StartButtonClick);
        }
    }
}
