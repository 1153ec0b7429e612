/*
 * A state machine behaviour. Setting currentState starts that state's <STATE>_EnterState coroutine
 * at once; each frame Update calls Always_BeforeUpdate, then the current state's <STATE>_Update.
 * Either method is optional for a state.
 */
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

namespace LANMETRA.Core
{
	public class FSM : MonoBehaviour
	{
		const BindingFlags stateMethods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		Enum state;

		public Enum currentState
		{
			get { return state; }
			set
			{
				state = value;
				MethodInfo enter = GetType ().GetMethod (value + "_EnterState", stateMethods);
				if (enter != null)
					StartCoroutine ((IEnumerator)enter.Invoke (this, BindingFlags.DoNotWrapExceptions, null, null, null));
			}
		}

		protected virtual void Always_BeforeUpdate ()
		{
		}

		void Update ()
		{
			Always_BeforeUpdate ();
			MethodInfo update = state == null ? null : GetType ().GetMethod (state + "_Update", stateMethods);
			if (update != null)
				update.Invoke (this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}
}
