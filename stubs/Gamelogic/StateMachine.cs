// Stand-in for Gamelogic.Extensions.StateMachine<T>: a working state machine of labelled states, each
// with optional start, update and stop actions.
using System;
using System.Collections.Generic;

namespace Gamelogic.Extensions
{
	public class StateMachine<TLabel>
	{
		Dictionary<TLabel, (Action start, Action update, Action stop)> states = new Dictionary<TLabel, (Action, Action, Action)>();
		TLabel current;
		bool hasState;

		public void AddState(TLabel label, Action onStart = null, Action onUpdate = null, Action onStop = null)
		{
			states[label] = (onStart, onUpdate, onStop);
		}

		// Setting runs the old state's stop, then the new state's start.
		public TLabel CurrentState
		{
			get => current;
			set
			{
				if (hasState)
					states[current].stop?.Invoke();
				current = value;
				hasState = true;
				states[current].start?.Invoke();
			}
		}

		public void Update()
		{
			if (hasState)
				states[current].update?.Invoke();
		}
	}
}
