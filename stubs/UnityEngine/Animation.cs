// Stand-in for the Unity engine (not the engine itself): the animator's parameters and a plain state
// machine of states, their StateMachineBehaviours and bool-driven transitions. See README.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo { }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>The controller asset, built by the host: states and the transitions between them.</summary>
    public class AnimatorController : ScriptableObject
    {
        internal readonly List<(string name, StateMachineBehaviour[] behaviours)> states = new List<(string, StateMachineBehaviour[])>();
        internal readonly List<(int from, int to, int parameter, bool value)> transitions = new List<(int, int, int, bool)>();

        /// <summary>The first state added is the entry state.</summary>
        public int AddState(string name, params StateMachineBehaviour[] behaviours)
        {
            states.Add((name, behaviours));
            return states.Count - 1;
        }

        public void AddTransition(int from, int to, string parameter, bool value) =>
            transitions.Add((from, to, Animator.StringToHash(parameter), value));
    }

    public class Animator : Behaviour
    {
        public AnimatorController controller;
        [NonSerialized] Dictionary<int, bool> parameters = new Dictionary<int, bool>();
        [NonSerialized] StateMachineBehaviour[][] behaviours;
        [NonSerialized] int state;

        /// <summary>The current state's name, for the host to show.</summary>
        public string stateName => behaviours == null ? null : controller.states[state].name;

        public static int StringToHash(string name) => name.Aggregate(17, (hash, c) => hash * 31 + c);

        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value) => parameters[id] = value;
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => parameters.TryGetValue(id, out var value) && value;
        public void SetTrigger(string name) => SetBool(name, true);

        /// <summary>One frame: enter the first state, update the current one, then take a transition.</summary>
        internal void Tick()
        {
            if (controller == null) return;
            if (behaviours == null)
            {
                // Each animator has its own instances of the states' behaviours.
                behaviours = controller.states.Select(s => s.behaviours.Select(b => Instantiate(b)).ToArray()).ToArray();
                Enter(0);
            }
            foreach (var behaviour in behaviours[state]) behaviour.OnStateUpdate(this, new AnimatorStateInfo(), 0);
            foreach (var t in controller.transitions)
                if (t.from == state && GetBool(t.parameter) == t.value)
                {
                    Enter(t.to);
                    break;
                }
        }

        void Enter(int next)
        {
            state = next;
            foreach (var behaviour in behaviours[state]) behaviour.OnStateEnter(this, new AnimatorStateInfo(), 0);
        }
    }
}
