/*
 * Names three stages a request can be in.
 */
using UnityEngine;

namespace HTTP_deprecated
{
	public enum RequestState
	{
		/// <summary>
		/// Being first and zero, Waiting is default(RequestState).
		/// </summary>
		Waiting,
		Reading,
		Done
	}
}
