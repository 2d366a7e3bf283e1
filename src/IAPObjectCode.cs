using System;

namespace AltaRex
{
	/// <summary>
	/// An object named by a code (a sequence of a component, a tile), edited by APSubEditSequence.
	/// Codes beginning with "$Y$" are system codes.
	/// </summary>
	public interface IAPObjectCode
	{
		/// <summary>
		/// Retrieve the code.
		/// </summary>
		/// <returns></returns>
		string GetCode();

		/// <summary>
		/// Change the code (an object with a fixed code may ignore it).
		/// </summary>
		/// <param name="str"></param>
		void SetCode(string str);
	}
}
