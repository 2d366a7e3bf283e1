/*
 * Plain data for a movie: name, title, description, category, starting and ending dialog texts,
 * and four rating flags. Load and Save handle them in one fixed order.
 */
namespace AltaRex
{
	/// <summary>
	/// Summary description for CMovieInfo.
	/// </summary>
	public class CMovieInfo
	{
		/// <summary>
		/// All texts are empty, and all ratings are false, the default for bool fields.
		/// </summary>
		public CMovieInfo()
		{
			this.m_strName = "";
			this.m_strTitle = "";
			this.m_strDesc = "";
			this.m_strCategory = "";
			this.m_strStartingDialog = "";
			this.m_strEndingDialog = "";
		}
		/// <summary>
		/// Dialog texts start empty and ratings start false.
		/// </summary>
		public CMovieInfo(string strName, string strTitle, string strDesc, string strCategory)
		{
			this.m_strName = strName;
			this.m_strTitle = strTitle;
			this.m_strDesc = strDesc;
			this.m_strCategory = strCategory;
			this.m_strStartingDialog = "";
			this.m_strEndingDialog = "";
		}

		public	string GetName()		{ return this.m_strName; }
		public	string GetTitle()		{ return this.m_strTitle; }
		public	string GetDescription()	{ return this.m_strDesc; }
		public	string GetCategory()	{ return this.m_strCategory; }
		public	string GetStartingDialog()	{ return this.m_strStartingDialog; }
		public	string GetEndingDialog()	{ return this.m_strEndingDialog; }
		/// <summary>Rating for language</summary>
		public	bool GetRatingLanguage()	{ return this.m_bRatingLanguage; }
		/// <summary>Rating for violence</summary>
		public	bool GetRatingViolence()	{ return this.m_bRatingViolence; }
		/// <summary>Rating for sex</summary>
		public	bool GetRatingSexual()		{ return this.m_bRatingSexual; }
		/// <summary>Rating for gore</summary>
		public	bool GetRatingGore()		{ return this.m_bRatingGore; }
		public	void SetName(string strName)		{ this.m_strName = strName; }
		public	void SetTitle(string strTitle)		{ this.m_strTitle = strTitle; }
		public	void SetDescription(string strDesc)	{ this.m_strDesc = strDesc; }
		public	void SetCategory(string strCategory)	{ this.m_strCategory = strCategory; }
		public	void SetStartingDialog(string strDia)	{ this.m_strStartingDialog = strDia; }
		public	void SetEndingDialog(string strDia)	{ this.m_strEndingDialog = strDia; }
		public	void SetRatingLanguage(bool b)		{ this.m_bRatingLanguage = b; }
		public	void SetRatingViolence(bool b)		{ this.m_bRatingViolence = b; }
		public	void SetRatingSexual(bool b)		{ this.m_bRatingSexual = b; }
		public	void SetRatingGore(bool b)		{ this.m_bRatingGore = b; }

		/// <summary>
		/// Reads six strings, then four booleans, in exactly the order Save writes them. A new
		/// field has to be added to both methods at the same position.
		/// </summary>
		public	void Load(CBinaryReader reader)
		{
			this.m_strName = reader.ReadString();
			this.m_strTitle = reader.ReadString();
			this.m_strDesc = reader.ReadString();
			this.m_strCategory = reader.ReadString();
			this.m_strStartingDialog = reader.ReadString();
			this.m_strEndingDialog = reader.ReadString();
			this.m_bRatingLanguage = reader.ReadBoolean();
			this.m_bRatingViolence = reader.ReadBoolean();
			this.m_bRatingSexual = reader.ReadBoolean();
			this.m_bRatingGore = reader.ReadBoolean();
		}
		/// <summary>
		/// The ratings are written as four booleans after the six strings.
		/// </summary>
		public	void Save(CBinaryWriter writer)
		{ 
			writer.Write(this.m_strName);
			writer.Write(this.m_strTitle);
			writer.Write(this.m_strDesc);
			writer.Write(this.m_strCategory);
			writer.Write(this.m_strStartingDialog);
			writer.Write(this.m_strEndingDialog);
			writer.Write(this.m_bRatingLanguage);
			writer.Write(this.m_bRatingViolence);
			writer.Write(this.m_bRatingSexual);
			writer.Write(this.m_bRatingGore);
		}

		//--- members

		private string m_strName;
		private string m_strTitle;
		private string m_strDesc;
		private string m_strCategory;
		private string m_strStartingDialog;
		private string m_strEndingDialog;
		private bool m_bRatingLanguage;
		private bool m_bRatingViolence;
		private bool m_bRatingSexual;
		private bool m_bRatingGore;
	}
}
