// Stand-in for the Simple Waypoint System asset (SWS): splineMove only switches its moving state. The
// path's events (a last waypoint reached) are the host's to call.
using UnityEngine;

namespace SWS
{
	public class splineMove : MonoBehaviour
	{
		public bool moving;

		public void StartMove()
		{
			moving = true;
		}

		public void Stop()
		{
			moving = false;
		}
	}
}
