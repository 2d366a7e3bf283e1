/*
 * Link label whose whole text is one link. Setting Text replaces any links with a single one whose
 * data is the text, with a mailto or http prefix added when it lacks a scheme. A click passes that
 * target to Process.Start. The font is fixed to the shared underlined medium pixel font.
 */
using System;
using System.Drawing;

using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;


namespace AltaRex.Control
{
	/// <summary>
	/// Summary description for APLinkLabel.
	/// </summary>
	public class APLinkLabel : System.Windows.Forms.LinkLabel
	{
		public APLinkLabel () {
			InitializeComponent();
			InitializeComponentCustom();
		}

		void InitializeComponent() {
			TextAlign			= ContentAlignment.MiddleLeft;
		}

		void InitializeComponentCustom() {
			base.Font			= CRuntimeFont.Instance.GetFontPixelMediumUnder();
			LinkClicked			+= new LinkLabelLinkClickedEventHandler (OnLinkClicked);
		}

		[Browsable(false)]
		public override Font Font {
			get {
				return CRuntimeFont.Instance.GetFontPixelMediumUnder();
			}
			set {
			}
		}

		public override string Text {
			get {
				return base.Text;
			}
			set {
				// base.Text is set first so that Text.Length is the new length; clearing Links
				// keeps earlier links from piling up.
				base.Text = value;
				Links.Clear();
				this.Links.Add(0, this.Text.Length, FormatToHyperLink(this.Text));
			}
		}

		void OnLinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			// Any failure to start the target is caught and ignored.
			try {
				Process.Start (e.Link.LinkData.ToString());
			} catch {
			}
		}

		string FormatToHyperLink(string strText) {
			if (strText.StartsWith("http://"))
				return strText;
			if (strText.StartsWith("https://"))
				return strText;
			if (strText.StartsWith("mailto:"))
				return strText;
			// Text containing '@' is taken as a mail address; any other text lacking the three
			// prefixes gets the http prefix.
			if (strText.IndexOf('@') >= 0)
				return "mailto:"+strText;
			return "http://"+strText;
		}
	}
}
