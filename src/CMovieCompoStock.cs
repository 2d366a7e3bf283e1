/*
 * Holds the components a scene has in stock, each a compo code with an integer option. Codes stay
 * unique when added through AddNewStock. Lookups by code scan the list linearly and return -1 or
 * null when the code is absent. Load and Save use a keyword, a count, and each entry's code and
 * option.
 */
using System;
using System.Collections;
using System.IO;

namespace AltaRex
{
	/// <summary>
	/// Summary description for CMovieCompoStock.
	/// </summary>
	public class CMovieCompoStock
	{
		/// <summary>
		/// One stock entry; its code is fixed after construction or Load, while its option can
		/// change.
		/// </summary>
		public class CStock
		{
			public CStock()
			{
				this.m_strCompoCode		= "";
				this.m_nOption			= 0;
			}
			
			public CStock( string strCompoCode, int nOption)
			{
				this.m_strCompoCode	= strCompoCode;
				this.m_nOption		= nOption;
			}
			
			public	string		GetCompoCode() { return this.m_strCompoCode;}
			
			public	int			GetOption		() { return this.m_nOption; }
			public	void		SetOption		( int n) { this.m_nOption = n; }
			
			public void Load(BinaryReader reader)
			{		
				this.m_strCompoCode	= reader.ReadString();
				this.m_nOption		= reader.ReadInt32();
			}

			public void Save(BinaryWriter writer)
			{	
				writer.Write(this.m_strCompoCode);
				writer.Write(this.m_nOption);
			}
			
			private string			m_strCompoCode;
			private int				m_nOption;
		}

		private const string BINARY_KEYWORD	= "CHKSTK";
	
		/// <summary>
		/// Leaves the list null, so Load must run first.
		/// </summary>
		public CMovieCompoStock()
		{
			this.m_lstCompoStock	= null;
		}

		public CMovieCompoStock(bool bCreateDefault)
		{
			this.m_lstCompoStock	= new ArrayList();
		}

		//--- Data management

		public int			GetStockCount			()							{ return this.m_lstCompoStock.Count; }
		public	CStock		GetStock				(int i)						{ return ((CStock)this.m_lstCompoStock[i]); }
		/// <summary>
		/// Null when the code is not in stock.
		/// </summary>
		public	CStock		GetStock				(string strCode)			{ int iStock = this.GetStockIndexFromCode(strCode);  if(iStock < 0) return null; return this.GetStock(iStock);}
		public	string		GetStockCompoCode		(int i)						{ return this.GetStock(i).GetCompoCode(); }
		public	int			GetStockOption			(int i)						{ return this.GetStock(i).GetOption(); }
		public	bool		IsCodeExist				(string strCode)			{ return this.GetStockIndexFromCode(strCode) != -1; }

		//--- Actions

		public int			AddNewStock				(string strCode)
		{
			// If component already exist, return it
			int iInstance = this.GetStockIndexFromCode(strCode);
			// A code already in stock returns its existing index and keeps its option. A new entry
			// starts with option 0, and its index is the list count before the add.
			if( iInstance >= 0 ) return iInstance;

			// Create new component
			return this.m_lstCompoStock.Add(new CStock(strCode, 0));
		}

		/// <summary>
		/// Does nothing for an unknown code; entries after the removed one move down one index.
		/// </summary>
		public void		RemoveStock			(string strCode)
		{
			int iInstance = this.GetStockIndexFromCode(strCode);
			if(iInstance >= 0)
			{
				this.m_lstCompoStock.RemoveAt(iInstance);
			}
		}

		public int			GetStockIndexFromCode	( string strCode)
		{
			for(int i=0 ; i < this.m_lstCompoStock.Count ; i++)
			{
				CStock stock = (CStock)m_lstCompoStock[i];
				// String == compares by value, so equal codes match even when they are different
				// string instances.
				if( stock.GetCompoCode() == strCode ) return i;
			}
			return -1;
		}

		//--- 

		public ArrayList	GetStockTypeList		(CComponent.EType nCompoTypeSelect)
		{
			// Returns a new list holding the same CStock objects, so changing an option through it
			// changes the stock.
			ArrayList lst = new ArrayList();

			for(int i=0 ; i < this.m_lstCompoStock.Count ; i++)
			{
				CStock stock = (this.m_lstCompoStock[i]) as CStock;
				if( FCMiscFormat.GetComponentType(stock.GetCompoCode()) == nCompoTypeSelect)
				{
					lst.Add(stock);
				}
			}

			return lst;
		}

		//--- Storage

		public void		GetCompoCodeList( ArrayList lst )
		{
			for(int i=0 ; i < this.m_lstCompoStock.Count ; i++)
			{
				CStock stock = (this.m_lstCompoStock[i] as CStock);
				lst.Add(stock.GetCompoCode() );
			}
		}

		/// <summary>
		/// Replaces the list with the entries read, in their stored order.
		/// </summary>
		public void Load( CBinaryReader reader )
		{
			// Check binary keyword
			reader.ReadAssertKeyWord(BINARY_KEYWORD, "Invalide binary keyword in CMovieCompoMap!");

			// Read instances
			this.m_lstCompoStock		= new ArrayList();
			// The count written by Save comes right before the entries.
			int nStockCount				= reader.ReadInt32();
			for(int i=0 ; i < nStockCount ; i++)
			{
				CStock stock			= new CStock();
				stock.Load(reader);

				this.m_lstCompoStock.Add(stock);
			}
		}

		public void Save(CBinaryWriter writer)
		{
			// Write binary keyword
			writer.WriteKeyWord(BINARY_KEYWORD);
            
			// Write instance maps
			writer.Write(this.m_lstCompoStock.Count);
			for(int i=0 ; i < this.m_lstCompoStock.Count ; i++)
			{
				CStock stock = (CStock)this.m_lstCompoStock[i];
				stock.Save(writer);
			}
		}

		//---

		private ArrayList	m_lstCompoStock;
	}
}
