/*
 * Puts mouse button up and down checks by button id, and the pointer position, behind one
 * interface.
 */
using UnityEngine;

namespace Swrve.Input
{
	public interface IInputManager
	{
	    bool GetMouseButtonUp(int buttonId);

		bool GetMouseButtonDown(int buttonId);

		Vector3 GetMousePosition();
	}
}
