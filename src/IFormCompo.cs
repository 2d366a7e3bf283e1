using System;

using AltaRex.Control;

namespace AltaRex
{
	/// <summary>
	/// The component editor window as seen by the type-specific editors (CEditCompo and its
	/// subclasses). FormCompo implements it.
	/// </summary>
	public interface IFormCompo
	{
		/// <summary>
		/// Retrieve the edited component (null before one is loaded).
		/// </summary>
		/// <returns></returns>
		CComponent GetComponent();

		/// <summary>
		/// Retrieve the image edit control.
		/// </summary>
		/// <returns></returns>
		APImageEdit GetCtrlImageEdit();

		/// <summary>
		/// Retrieve the list of sequences.
		/// </summary>
		/// <returns></returns>
		APListBlock GetCtrlListSequence();

		/// <summary>
		/// Retrieve the list of frames of the selected sequence.
		/// </summary>
		/// <returns></returns>
		APListBlock GetCtrlListFrame();

		/// <summary>
		/// Retrieve the palette control.
		/// </summary>
		/// <returns></returns>
		APColorPalette GetCtrlColorPalette();

		/// <summary>
		/// Set the window title text.
		/// </summary>
		/// <param name="str"></param>
		void SetTitle(string str);

		/// <summary>
		/// Show or hide the overlap tools.
		/// </summary>
		/// <param name="bVisible"></param>
		void SetOverlapVisible(bool bVisible);

		/// <summary>
		/// Set the image being edited.
		/// </summary>
		/// <param name="img"></param>
		void SetEditingImage(CAPImage img);
	}
}
