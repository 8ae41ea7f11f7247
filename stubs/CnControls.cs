// Stand-in for the CN Controls asset: CnInputManager holds the axis values that the joysticks (or the host)
// set; SimpleJoystick sets its two axes and, released, puts them back to 0.
using System.Collections.Generic;
using UnityEngine;

namespace CnControls
{
	public static class CnInputManager
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		/// <summary>The axis' value; an axis nobody set answers 0.</summary>
		public static float GetAxis(string axisName)
		{
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static void SetAxis(string axisName, float value)
		{
			axes[axisName] = value;
		}
	}

	public class SimpleJoystick : MonoBehaviour
	{
		public string HorizontalAxisName = "Horizontal";
		public string VerticalAxisName = "Vertical";

		/// <summary>The stick is pushed to (horizontal, vertical).</summary>
		public void Move(float horizontal, float vertical)
		{
			CnInputManager.SetAxis(HorizontalAxisName, horizontal);
			CnInputManager.SetAxis(VerticalAxisName, vertical);
		}

		/// <summary>The stick is released: both axes back to 0.</summary>
		public void OnPointerUp()
		{
			Move(0f, 0f);
		}
	}
}
