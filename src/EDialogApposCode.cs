using System;

namespace AltaRex
{
	/// <summary>
	/// Where the pointer of a dialog bubble is drawn. The value is the appos code stored in a
	/// movie's dialog action (CMovieActionDialog.GetApposCode); APActionViewDialog sets it.
	/// </summary>
	public enum EDialogApposCode
	{
		BottomLeft = 0,
		BottomRight = 1,
		None = 2,
	}
}
