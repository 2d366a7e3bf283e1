using System;
using System.IO;
using System.Xml;
using System.Collections;


namespace AltaRex.web
{
	/// <summary>
	/// Management class of components web.
	/// </summary>
	public class CWebCompoManager
	{
		private ArrayList					m_lstWebCompo;				// List ofCWebCompo
		private string						m_strAppVersion;			// AltaRex version
		
		/// <summary>
		/// Constructor
		/// </summary>
		public CWebCompoManager()
		{
			m_lstWebCompo = new ArrayList();
			m_strAppVersion = FCVersion.GetVersion();
		}

		/// <summary>
		/// Return the application version
		/// </summary>
		/// <returns></returns>
		public string GetAppVersion()
		{
			return m_strAppVersion;
		}

		/// <summary>
		/// Clear web components list.
		/// </summary>
		public void	ClearList()
		{
			m_lstWebCompo.Clear();
		}
		
		/// <summary>
		/// Returns the number of components in list.
		/// </summary>
		/// <returns></returns>
		public int GetWebCompoCount()
		{
			return m_lstWebCompo.Count;
		}

		/// <summary>
		/// Retrieve a web component by its index.
		/// </summary>
		/// <param name="i"></param>
		/// <returns></returns>
		public CWebCompo GetWebCompo(int i)
		{
			return (CWebCompo)m_lstWebCompo[i];
		}

		/// <summary>
		/// Retrieve a web component by its identifier.
		/// </summary>
		/// <param name="strCode"></param>
		/// <returns></returns>
		public CWebCompo GetWebCompo(string strCode)
		{
			for(int i=0; i<m_lstWebCompo.Count; i++)
			{
				CWebCompo	compo = (CWebCompo)m_lstWebCompo[i];
				if(compo.m_strCode == strCode)
					return compo;
			}
			
			return null;
		}

		/// <summary>
		/// Create a web component from a component and add it to the list.
		/// </summary>
		/// <param name="compo"></param>
		public void AddFromCompo(CComponent compo)
		{
			CWebCompo	webcompo;

			webcompo = new CWebCompo(compo.GetCode(), compo.GetInfo(), compo.GetLicence(), new SSize(compo.GetData().GetSizeX(), compo.GetData().GetSizeY()), GetCompoSequenceNb(compo), GetCompoFrameNb(compo), FCPreviewCompo.CreateComponentPreviewImg(compo, 80, 80));

			m_lstWebCompo.Add(webcompo);
		}

		/// <summary>
		/// Create a list of web components from an XML list file.
		/// </summary>
		/// <param name="xmlDoc"></param>
		public void AddFromXml(XmlDocument xmlDoc)
		{
			XmlElement eleList = xmlDoc.DocumentElement;
			CWebCompo	compo;

			if(eleList.Name != "LIST")
				throw new ApplicationException("Invalide element document name!");
			m_strAppVersion = eleList.GetAttribute("appver");
			for(int i=0; i<eleList.ChildNodes.Count; i++)
			{
				XmlNode node = eleList.ChildNodes[i];

				if(node.NodeType == XmlNodeType.Element)
				{
					if(node.Name == "WEBCOMPO")	// CHECK: Web Component
					{
						XmlElement eleCompo = (XmlElement)node;
						compo = ParseXmlWebCompo(eleCompo);
						if(compo != null)
							m_lstWebCompo.Add(compo);
					}
				}
			}
		}
		
		/// <summary>
		/// Parse an XML list file to create a component.
		/// </summary>
		/// <param name="eleCompo"></param>
		/// <returns></returns>
		private CWebCompo ParseXmlWebCompo(XmlElement eleCompo)
		{
			CComponentInfo	info = null;
			CLicenceInfo	lic = null;
			string			strCode, strImgSz;
			SSize			szImg;
			string			strNbSeq, strNbFra;
			int				nbSeq, nbFra;

			strCode = GetElementText(eleCompo, "CODE");
			strImgSz = GetElementText(eleCompo, "IMGSZ");
			strNbSeq = GetElementText(eleCompo, "NBSEQ");
			strNbFra = GetElementText(eleCompo, "NBFRA");
			info = ParseXmlComponentInfo(GetElementFirst(eleCompo, "INFO"));
			lic = ParseXmlLicenceInfo(GetElementFirst(eleCompo, "LICENCE"));
			if(info == null || lic == null || !SSize.Parse(strImgSz, out szImg) || !FCMiscFormat.StringToInt(strNbSeq, out nbSeq) || !FCMiscFormat.StringToInt(strNbFra, out nbFra))
				return null;
			
			return new CWebCompo(strCode, info, lic, szImg, nbSeq, nbFra, null);
		}
		
		/// <summary>
		/// Parse an XML component information node into a component info object.
		/// </summary>
		/// <param name="eleInfo"></param>
		/// <returns></returns>
		private CComponentInfo ParseXmlComponentInfo(XmlElement eleInfo)
		{
			if(eleInfo == null)
				return null;

			string	strType;
			string	strName, strDesc, strCateg;
			string	strLastUp, strImgSc;
			int		nImgSc;

			strName = GetElementText(eleInfo, "NAME");
			strType = GetElementText(eleInfo, "TYPE");
			strDesc = GetElementText(eleInfo, "DESC");
			strCateg = GetElementText(eleInfo, "CATE");
			strImgSc = GetElementText(eleInfo, "SCALE");
			strLastUp = GetElementText(eleInfo, "LASTUP");
			
			CComponent.EType type;
			
			if(!FCToText.TextCodeToCompoType(strType, out type))
				return null;
			if(!FCMiscFormat.StringToInt(strImgSc, out nImgSc))
				return null;
						
			CComponentInfo info = new CComponentInfo(type, strName, strDesc, strCateg);
			info.SetImageScale(nImgSc);
			info.SetLastModify(strLastUp);
			
			return info;
		}
		
		/// <summary>
		/// Parse an XML licence information node into a licence info object.
		/// </summary>
		/// <param name="eleLic"></param>
		/// <returns></returns>
		private CLicenceInfo ParseXmlLicenceInfo(XmlElement eleLic)
		{
			if(eleLic == null)
				return null;

			string	strCode, strNick, strName, strEMail, strWebSite;

			strCode = GetElementText(eleLic, "CODE");
			strNick = GetElementText(eleLic, "NICK");
			strName = GetElementText(eleLic, "NAME");
			strEMail = GetElementText(eleLic, "EMAIL");
			strWebSite = GetElementText(eleLic, "WEBSI");
			
			CLicenceInfo licence = CLicenceInfo.CreateGhost(strCode, strNick, strName, strEMail, strWebSite);

			return licence;
		}
		
		/// <summary>
		/// Tools function to return the first element with a specific name.
		/// </summary>
		/// <param name="ele"></param>
		/// <param name="strName"></param>
		/// <returns></returns>
		private XmlElement GetElementFirst(XmlElement ele, string strName)
		{
			XmlNodeList	nodeList = ele.GetElementsByTagName(strName);

			if(nodeList.Count > 0 && nodeList[0].NodeType == XmlNodeType.Element)
			{
				XmlElement	el = (XmlElement)nodeList[0];
				return el;
			}

			return null;
		}

		/// <summary>
		/// Tools function to return the text of the first element with a specific name.
		/// </summary>
		/// <param name="ele"></param>
		/// <param name="strName"></param>
		/// <returns></returns>
		private string GetElementText(XmlElement ele, string strName)
		{
			XmlNodeList	nodeList = ele.GetElementsByTagName(strName);

			if(nodeList.Count > 0 && nodeList[0].NodeType == XmlNodeType.Element)
			{
				XmlElement	el = (XmlElement)nodeList[0];
				return el.InnerText;
			}

			return null;
		}

		/// <summary>
		/// Return the number of sequence in the component.
		/// </summary>
		/// <param name="compo"></param>
		/// <returns></returns>
		private int GetCompoSequenceNb(CComponent compo)
		{
			switch(compo.GetTypeCompo())
			{
			case CComponent.EType.TILE:
				return 0;

			case CComponent.EType.SCENERY:
				return 0;

			case CComponent.EType.FLAT:
				return ((CCompoDataFlat)(compo.GetData())).GetImgSeq().GetAnimCount();

			case CComponent.EType.SPRITE:
				return ((CCompoDataSprite)(compo.GetData())).GetImgSeq().GetAnimCount();
			}

			return 0;
		}

		/// <summary>
		/// Return the number of frame in the component.
		/// </summary>
		/// <param name="compo"></param>
		/// <returns></returns>
		private int GetCompoFrameNb(CComponent compo)
		{
			switch(compo.GetTypeCompo())
			{
			case CComponent.EType.TILE:
				return 0;

			case CComponent.EType.SCENERY:
				return ((CCompoDataScenery)(compo.GetData())).GetImgAnim().GetCompoImgCount();

			case CComponent.EType.FLAT:
				return ((CCompoDataFlat)(compo.GetData())).GetImgAnimUni().GetCompoImgCount();

			case CComponent.EType.SPRITE:
				return ((CCompoDataSprite)(compo.GetData())).GetImgAnimDn().GetCompoImgCount();
			}

			return 0;
		}

		/// <summary>
		///  Generate the components web on local machine.
		/// </summary>
		public void	GenerateLocalWeb()
		{
			m_lstWebCompo.Sort();
			GenerateLocalWebXmlList();
			GenerateLocalWebHtmlList();
			SaveWebImagePreview();
			CopyCompoFile();
		}

		/// <summary>
		/// Generate an xml components list on the local machine.
		/// </summary>
		private void GenerateLocalWebXmlList()
		{
			byte[]			buffer;
			MemoryStream	memory = new MemoryStream();

			GenerateWebXmlListStream(memory);
			memory.Position = 0;			
			buffer = new byte[memory.Length];
			memory.Read(buffer, 0, buffer.Length);
			memory.Close();			

			GenerateLocalWebWrite(buffer, FCGlobal.GetWebLocalDirectory() + "compo.xml");
			GenerateLocalWebWriteZip(buffer, FCGlobal.GetWebLocalDirectory() + "compo.zip");
		}

		/// <summary>
		/// Generate an HTML components bank on the local machine.
		/// </summary>
		private void GenerateLocalWebHtmlList()
		{
			byte[]			buffer;
			MemoryStream	memory = new MemoryStream();

			GenerateWebHTMLListStream(memory);
			memory.Position = 0;			
			buffer = new byte[memory.Length];
			memory.Read(buffer, 0, buffer.Length);
			memory.Close();

			GenerateLocalWebWrite(buffer, FCGlobal.GetWebLocalDirectory() + "compobank.html");
		}

		/// <summary>
		/// Write components bank items to a file.
		/// </summary>
		/// <param name="buf"></param>
		/// <param name="strFileName"></param>
		private void GenerateLocalWebWrite(byte[] buf, string strFileName)
		{
			FileStream		file = new FileStream(strFileName, FileMode.Create);

			file.Write(buf, 0, buf.Length);
			file.Close();
		}
		
		/// <summary>
		/// Write components bank ZIPed items to a file.
		/// </summary>
		/// <param name="buf"></param>
		/// <param name="strFileName"></param>
		private void GenerateLocalWebWriteZip(byte[] buf, string strFileName)
		{
			FileStream		file = new FileStream(strFileName, FileMode.Create);
			byte[]			zipbuf;
			
			zipbuf = FCZip.ZipArray(buf);
			file.Write(zipbuf, 0, zipbuf.Length);
			file.Close();
		}

		/// <summary>
		/// Save every ghost preview images of web components.
		/// </summary>
		private void SaveWebImagePreview()
		{
			for(int i=0; i<m_lstWebCompo.Count; i++)
			{
				CWebCompo	compo = (CWebCompo)m_lstWebCompo[i];

				if(compo.m_bmpPreview != null)
					compo.m_bmpPreview.Save(compo.GetLocalBmpPreviewFileName(), System.Drawing.Imaging.ImageFormat.Png);
			}
		}

		/// <summary>
		/// Copy every components file to destination.
		/// </summary>
		private void CopyCompoFile()
		{
			for(int i=0; i<m_lstWebCompo.Count; i++)
			{
				CWebCompo	compo = (CWebCompo)m_lstWebCompo[i];

				File.Copy(compo.GetCompoFileName(), compo.GetLocalCompoFileName(), true);
			}
		}
		
		/// <summary>
		/// Generate the xml components list into a stream.
		/// </summary>
		/// <param name="stream"></param>
		private void GenerateWebXmlListStream(Stream stream)
		{
			XmlTextWriter textWriter = new XmlTextWriter(stream, new System.Text.UTF8Encoding(false));
			
			textWriter.Formatting = Formatting.Indented;
			textWriter.IndentChar = ' ';
			textWriter.WriteStartDocument(true);
			textWriter.WriteStartElement("LIST");
			textWriter.WriteAttributeString("appver", m_strAppVersion);

			for(int i=0; i<m_lstWebCompo.Count; i++)
			{
				CWebCompo	pCompo = (CWebCompo)m_lstWebCompo[i];
				
				textWriter.WriteStartElement("WEBCOMPO");
				textWriter.WriteElementString("CODE", pCompo.m_strCode);
				textWriter.WriteElementString("IMGSZ", pCompo.m_szImg.ToString());
				textWriter.WriteElementString("NBSEQ", pCompo.m_nSequenceNb.ToString());
				textWriter.WriteElementString("NBFRA", pCompo.m_nFrameNb.ToString());
				
				CComponentInfo	pInfo = pCompo.m_info;

				textWriter.WriteStartElement("INFO");
				textWriter.WriteElementString("NAME", pInfo.GetName());
				textWriter.WriteElementString("TYPE", FCToText.CompoTypeToTextCode(pInfo.GetTypeCompo()));
				textWriter.WriteElementString("DESC", pInfo.GetDescription());
				textWriter.WriteElementString("CATE", pInfo.GetCategory());
				textWriter.WriteElementString("SCALE", pInfo.GetImageScale().ToString());
				textWriter.WriteElementString("LASTUP", pInfo.GetLastModif());
				textWriter.WriteEndElement();
				
				CLicenceInfo	pLic = pCompo.m_licence;

				textWriter.WriteStartElement("LICENCE");
				textWriter.WriteElementString("CODE", pLic.GetCode());
				textWriter.WriteElementString("NICK", pLic.GetNickName());
				textWriter.WriteElementString("NAME", pLic.GetName());
				textWriter.WriteElementString("EMAIL", pLic.GetEMail());
				textWriter.WriteElementString("WEBSI", pLic.GetWebSite());
				textWriter.WriteEndElement();

				textWriter.WriteEndElement();
			}
			
			textWriter.WriteEndElement();
			textWriter.WriteEndDocument();
			textWriter.Flush();
		}
		
		/// <summary>
		/// Generate the HTML components bank into a stream.
		/// </summary>
		/// <param name="stream"></param>
		private void GenerateWebHTMLListStream(Stream stream)
		{
			StreamWriter	writer = new StreamWriter(stream, System.Text.Encoding.UTF8);
			CComponent.EType[]	list = new CComponent.EType[4] { CComponent.EType.TILE, CComponent.EType.SCENERY, CComponent.EType.SPRITE, CComponent.EType.FLAT };

			// Header
			writer.Write("<HTML>");
			writer.Write("<head>\r\n<title>AltaRexs Component Bank</title>\r\n<meta http-equiv=\"content-type\" content=\"text/html;charset=UTF-8\">\r\n<link rel=stylesheet href=\"css/compobank.css\" type=\"text/css\">\r\n</head>\r\n");
			writer.Write("<BODY>\r\n");
			
			// Tables
			for(int i=0; i<list.Length; i++)
			{
				// Aera
				CComponent.EType	type = list[i];

				writer.Write("<DIV class=\"Title\">" + FCToText.CompoTypeToText(type) + "</DIV>\r\n");
				writer.Write("<table width=\"100%\">\r\n<tr><td class=\"Item_Header\"></td><td class=\"Item_Header\">Component Name</td><td class=\"Item_Header\">Category</td><td class=\"Item_Header\">Author</td><td class=\"Item_Header\">Date</td><td class=\"Item_Header\"></td></tr>\r\n");
				
				// Finding right components
				for(int j=0; j<m_lstWebCompo.Count; j++)
				{
					CWebCompo		pCompo = (CWebCompo)m_lstWebCompo[j];
					
					if(pCompo.m_info.GetTypeCompo() != type)
						continue;
					
					string			strLic;
					
					if(pCompo.m_licence.GetWebSite() != null && pCompo.m_licence.GetWebSite().Length > 0)
						strLic = pCompo.m_licence.GetWebSite();
					else
						strLic = "mailto:" + pCompo.m_licence.GetEMail();
					
					writer.Write("<tr>");
					writer.Write("<td class=\"Item\" align=center valign=middle><img src=\"" + HtmlText(pCompo.GetWebBmpPreviewFileName()) + "\" border=0><BR><DIV class=\"SmallFont\">(" + HtmlText(pCompo.m_szImg.ToString()) + ")</DIV></td>");
					writer.Write("<td class=\"Item\">" + HtmlText(pCompo.m_info.GetName()) + "<BR><DIV class=\"SmallFont\">" + HtmlText(pCompo.m_info.GetDescription()) + "</DIV></td>");
					writer.Write("<td class=\"Item\">" + HtmlText(pCompo.m_info.GetCategory()) + "</td>");
					writer.Write("<td class=\"Item\"><A hRef=\"" + HtmlText(strLic) + "\" target=_new>" + HtmlText(pCompo.m_licence.GetNickName()) + "<BR><DIV class=\"SmallFont\">" + HtmlText(pCompo.m_licence.GetName()) + "</DIV></A></td>");
					writer.Write("<td class=\"Item\">" + HtmlText(pCompo.m_info.GetLastModif()) + "</td>");
					writer.Write("<td class=\"Item\"><A hRef=\"" + HtmlText(pCompo.GetWebCompoFileName()) + "\">DOWNLOAD</A></td>");
					writer.Write("</tr>\r\n");
				}
				
				writer.Write("</table>\r\n");
			}
			
			writer.Write("</BODY></HTML>\r\n");
			writer.Flush();
		}

		/// <summary>
		/// Encode a plain text value for an HTML page.
		/// </summary>
		/// <param name="strText"></param>
		/// <returns></returns>
		private static string HtmlText(string strText)
		{
			return System.Net.WebUtility.HtmlEncode(strText);
		}
	}
}
