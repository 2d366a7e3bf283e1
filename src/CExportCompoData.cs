namespace AltaRex
{
	/// <summary>
	/// Data of a component that can be exported.
	/// Needed because each component uses his own format for his data.
	/// </summary>
	public abstract class CExportCompoData
	{
		/// <summary>
		/// Implementations push their frames into the formater, which has already been opened with
		/// the component size and is closed by the caller.
		/// </summary>
		public abstract void Export(CExportCompoFormater formater);
	}
}
