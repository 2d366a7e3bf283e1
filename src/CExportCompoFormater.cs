/*
 * Holds the output folder, component name and frame size that every export formater shares.
 * Callers run Open first, then NewSeq and AddImg, then Close.
 */
namespace AltaRex
{
	/// <summary>
	/// Base for formater used to output a component.
	/// </summary>
	public abstract class CExportCompoFormater
	{
		protected string m_strFilePath;
		protected string m_strCompoName;
		protected int m_nSizeX;
		protected int m_nSizeY;

		public CExportCompoFormater(string strFilePath, string strCompoName)
		{
			m_strFilePath = strFilePath;
			m_strCompoName = strCompoName;
		}

		public virtual void Open(int nX, int nY)
		{
			m_nSizeX = nX;
			m_nSizeY = nY;
		}
		public abstract void NewSeq(string strSeqName);

		public abstract void AddImg(CCompoImg compoImg);

		public virtual void Close()
		{}



		protected string FormatSeqName(string strSeqName)
		{
			// Replaces each "$Y$" in a sequence name with "SYS" before the name goes into a file
			// name, so "$Y$walk" becomes "SYSwalk".
			return strSeqName.Replace("$Y$", "SYS");
		}

	}
}
