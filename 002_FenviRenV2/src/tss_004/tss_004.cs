using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

namespace tss_004
{
    /// <summary>
    /// Finite state machine over a list of states keyed by StateID. Only one state is current at a
    /// time. Changes go through PerformTransition so that the leave and enter hooks run in order.
    /// </summary>
    public class FSMSystem
    {
        private List<FSMState_> states;

        // The only way one can change the state of the FSM is by performing a transition
        // Don't change the CurrentState directly

        private StateID currentStateID;
        public StateID CurrentStateID { get { return currentStateID; } }
        private FSMState_ currentState;
        public FSMState_ CurrentState { get { return currentState; } }

        public FSMSystem()
        {
            states = new List<FSMState_>();
        }

        /// <summary>
        /// Sets the starting state directly and runs its enter hook. No leave hook runs here, and
        /// the state does not have to be in the list.
        /// </summary>
        public void SetCurrentState(FSMState_ s)
        {
            currentState = s;
            currentStateID = s.ID;
            currentState.DoBeforeEntering();
        }

        /// <summary>
        /// The machine and controller references are set before the duplicate check, so a rejected
        /// duplicate still has FSM and CTRL assigned.
        /// </summary>
        public void AddState(FSMState_ s, Ctrl_ ctrl)
        {
            // Check if state is null before adding
            if (s == null)
            {
                Debug.LogError("FSM ERROR: Null reference is not allowed");
            }
            // Set Reference to FSMSystem and Ctrl
            s.FSM = this;
            s.CTRL = ctrl;

            // First State inserted is also the Initial state,
            //   the state the machine is in when the simulation begins
            if (states.Count == 0)
            {
                states.Add(s);
                return;
            }
            // State IDs must be unique. A second state with the same ID is logged and not added.
            foreach (FSMState_ tempState in states)
            {
                if (tempState.ID == s.ID)
                {
                    Debug.LogError("FSM ERROR: Impossible to add state " + s.ID.ToString() + " because state has already been added");
                    return;
                }
            }
            states.Add(s);
        }

        public void DeleteState(StateID id)
        {
            // Check for NullState before deleting
            if (id == StateID.Null)
            {
                Debug.LogError("FSM ERROR: NullStateID is not allowed for a real state");
                return;
            }

            foreach (FSMState_ tempState in states)
            {
                if (tempState.ID == id)
                {
                    // Returning right after Remove stops the foreach from carrying on over the
                    // changed list, which would throw.
                    states.Remove(tempState);
                    return;
                }
            }
            Debug.LogError("FSM ERROR: Impossible to delete state " + id.ToString() + ". It was not on the list of states");
        }

        /// <summary>
        /// Looks up the target ID in the current state's transition table, then swaps to the listed
        /// state with that ID.
        /// </summary>
        public void PerformTransition(Transition trans)
        {
            // Check for NullTransition before changing the current state
            if (trans == Transition.Null)
            {
                Debug.LogError("FSM ERROR: NullTransition is not allowed for a real transition");
                return;
            }

            // Check if the currentState has the transition passed as argument
            StateID id = currentState.GetOutputState(trans);
            if (id == StateID.Null)
            {
                Debug.LogError("FSM ERROR: State " + currentStateID.ToString() + " does not have a target state " + " for transition " + trans.ToString());
                return;
            }

            // Update the currentStateID and currentState		
            currentStateID = id;
            foreach (FSMState_ state_ in states)
            {
                if (state_.ID == currentStateID)
                {
                    // Do the post processing of the state before setting the new one
                    currentState.DoBeforeLeaving();

                    currentState = state_;

                    // Reset the state to its desired condition before it can reason or act
                    currentState.DoBeforeEntering();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Play state. Its only exit is the pause button, which leads to Menu.
    /// </summary>
    public class PlayState_ : FSMState_
    {
        private void Awake()
        {
            stateID = StateID.Play;

            AddTransition(Transition.PauseButtonClick, StateID.Menu);
        }

        public override void DoBeforeEntering()
        {
            ctrl.view.ShowGameUI(ctrl.model.Score, ctrl.model.HighScore);

            ctrl.cameraManager.ZoomIn();
            ctrl.gameManager.StartGame();
        }

        /// <summary>
        /// Leaving play always pauses the game and shows the restart button.
        /// </summary>
        public override void DoBeforeLeaving()
        {
            ctrl.view.HideGameUI();
            ctrl.view.ShowRestartButton();
            ctrl.gameManager.PauseGame();
        }

        public void OnPauseButtonClick()
        {
            ctrl.audioManager.PlayCursor();
            fsm.PerformTransition(Transition.PauseButtonClick);
        }

        /// <summary>
        /// Restarts in place without a transition, so no enter or leave hook runs. The score
        /// display is reset to 0 by hand.
        /// </summary>
        public void OnRestartButtonClick()
        {
            ctrl.view.HideGameOverUI();
            ctrl.model.Restart();
            ctrl.gameManager.StartGame();
            ctrl.view.UpdateGameUI(0, ctrl.model.HighScore);
        }


    }


    public static class Vector3Extension_
    {
        /// <summary>
        /// Rounds x and y to whole numbers and drops z. RoundToInt rounds halves to even, so (2.5,
        /// -1.4, 7) gives (2, -1).
        /// </summary>
        public static Vector2 Round(this Vector3 v)
        {
            var x = Mathf.RoundToInt(v.x);
            var y = Mathf.RoundToInt(v.y);

            return new Vector2(x, y);
        }
    }

}
