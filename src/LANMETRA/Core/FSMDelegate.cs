/*
 * An FSM that stores one callback through OnDone and invokes it when the component is destroyed.
 */
using UnityEngine;
using LANMETRA.Core;

namespace LANMETRA.Core
{
	public class FSMDelegate : FSM
	{
		System.Action doneCallback;

		public FSM delegator;
		public void OnDone (System.Action callback)
		{
			doneCallback = callback;
		}

		void OnDestroy ()
		{
			doneCallback.Invoke ();
		}
	}
}
