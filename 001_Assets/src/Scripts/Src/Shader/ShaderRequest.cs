/*
 * An enumerator that keeps yielding null, so a coroutine waiting on it resumes only after
 * ShaderManager reports that loading has finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace CustomShaders
{
  

	public class ShaderLoadRequest : IEnumerator
	{
		#region IEnumerator implementation
		public object Current {
			get {
				return null;
			}
		}

		public bool MoveNext ()
		{
			return !ShaderManager.Instance.IsLoadFinish ();
		}

		public void Reset ()
		{
		}
		#endregion

	}
}
