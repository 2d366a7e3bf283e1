/*
 * Edits an action that places an actor in the scene. SetDataToFrom loads the actor's name, looping
 * flag, sequence list and position into the controls. SetFormToData writes those values back into
 * the action and the scene's action list. The component looked up during loading is kept in
 * m_compo and reused when the position is read back, so loading must happen before saving.
 * DrawView paints the timeline row with an icon, the actor name and the coordinates. DeleteAction
 * removes the actor as a whole.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AltaRex.Control
{
	///////////////////////////////////////////////////////////////////////////////
	public class APActionViewCreateActor : APActionViewBase, APActionList.IActionView
	{
		////////////////////////////////////////////////////////////////////////
		private APLabel lblTitle;
		private APLabel lblActorName;
		private APTextBox edtActorName;
		private APLabel lblSequence;
		private System.Windows.Forms.ComboBox cmbSequence;
		private APCheckBox chkContinualAnimation;
		private APLabel lblPosX;
		private APLabel lbPosY;
		private APTextBox edtPosX;
		private APTextBox edtPosY;

		////////////////////////////////////////////////////////////////////////
		private System.ComponentModel.Container components = null;

		////////////////////////////////////////////////////////////////////////
		private CComponent m_compo = null;

		////////////////////////////////////////////////////////////////////////
		public APActionViewCreateActor()
		{
			InitializeComponent();
		}

		////////////////////////////////////////////////////////////////////////
		protected override void SetDataToFrom(CMovieActionBase action, CMovieScene scene)
		{
			CMovieActionCreateActor actionX=(CMovieActionCreateActor)action;

			// Looks up the actor's component from the cache by its component code, so that
			// MakeSequenceList can list that component's sequences and GetCompoCreatePosition can
			// later check the position against it.
			m_compo=CMovieCompoCache.Instance.GetCompo(scene.GetActionList().GetActorCompoCode(actionX.GetActorID()));

			edtActorName.Text=scene.GetActionList().GetActorName(actionX.GetActorID());
			chkContinualAnimation.Checked=actionX.GetContinualAnim();

			// Must run after m_compo is set, because the sequences are read from the component it
			// holds.
			MakeSequenceList(actionX);

			edtPosX.Text=actionX.GetPos().m_nX.ToString();
			edtPosY.Text=actionX.GetPos().m_nY.ToString();
		}

		////////////////////////////////////////////////////////////////////////
		protected override bool SetFormToData(CMovieActionBase action, CMovieScene scene)
		{
			CMovieActionCreateActor actionX=(CMovieActionCreateActor)action;
			
			// The name is stored in the scene's action list by actor ID, not in the action itself.
			scene.GetActionList().SetActorName(action.GetActorID(), edtActorName.Text);
			actionX.SetContinualAnim(chkContinualAnimation.Checked);

			// When no sequence is selected, for example because the component has no animations,
			// the action's sequence is set to null.
			if(cmbSequence.SelectedItem != null)
			{
				CKeyPair selectedSequence=(CKeyPair)cmbSequence.SelectedItem;
				actionX.SetAnimSequence(selectedSequence.GetKeyString());
			}
			else
			{
				actionX.SetAnimSequence(null);
			}

			actionX.SetPos(GetCompoCreatePosition());
			return(true);
		}

		////////////////////////////////////////////////////////////////////////
		private SPoint GetCompoCreatePosition()
		{
			int n=0;
			int m=0;

			// Both boxes must parse for the typed position to be used; if either fails, new
			// SPoint(true) is stored instead. A parsed pair such as 40,25 goes through
			// APSceneEdit.ValidateCompoPos with the actor's component before it is returned.
			if((FCMiscFormat.StringToInt(edtPosX.Text,out n))
				&& (FCMiscFormat.StringToInt(edtPosY.Text,out m)))
			{
				SPoint pos=new SPoint(n,m);
				pos=APSceneEdit.ValidateCompoPos(pos,m_compo);

				return(pos);
			}
			else
			{
				return(new SPoint(true));
			}
		}

		////////////////////////////////////////////////////////////////////////
		private void MakeSequenceList(CMovieActionCreateActor action)
		{
			CCompoImgSeq imgSequence=null;

			// Only sprite and flat components supply an image sequence, and both read it from
			// their component data.
			if(m_compo.GetTypeCompo()==CComponent.EType.SPRITE)
			{
				imgSequence=((CCompoDataSprite)m_compo.GetData()).GetImgSeq();
			}
			if(m_compo.GetTypeCompo()==CComponent.EType.FLAT)
			{
				imgSequence=((CCompoDataFlat)m_compo.GetData()).GetImgSeq();
			}

			// Clearing first stops repeated loads from stacking old entries, and index -1 leaves
			// nothing selected unless a code matches below.
			cmbSequence.Items.Clear();
			cmbSequence.SelectedIndex=-1;

			for(int i=0;imgSequence!=null && i<imgSequence.GetAnimCount();i++)
			{
				CCompoImgAnim imageAnimation=imgSequence.GetAnim(i);

				// The visible text shows the sequence name and its total duration, while the
				// CKeyPair key keeps the raw code that SetFormToData stores.
				string strText=FCToText.GetSequenceNameFromCode(imageAnimation.GetCode()) + " ("+FCToText.DurationToText(imageAnimation.GetTotalDuration())+")";
				cmbSequence.Items.Add(new CKeyPair(imageAnimation.GetCode(),strText));

				// Item index i equals the animation index because items are added in the same
				// order; if no code matches, the selection stays empty.
				if(action.GetAnimSequence() == imageAnimation.GetCode())
				{
					cmbSequence.SelectedIndex=i;
				}
			}
		}

		////////////////////////////////////////////////////////////////////////
		public void DrawView(CMovieActionBase action, System.Drawing.Rectangle rect, CMovieScene scene, System.Drawing.Graphics graph)
		{
			CMovieActionCreateActor actionX=(CMovieActionCreateActor)action;
		
			//create label text
			string strText="display ["+scene.GetActionList().GetActorName(actionX.GetActorID())+"] "+"at ("+actionX.GetPos().m_nX+","+actionX.GetPos().m_nY+")";

			// The icon sits at the row's top-left corner, and the text is drawn 12 pixels to its
			// right and 2 pixels down.
			graph.DrawImageUnscaled(CImgResource.Instance.GetImgActionCreate(),rect.Left,rect.Top); 
			
			graph.DrawString(
				strText,
				CRuntimeFont.Instance.GetFontPixelSmall(),
				System.Drawing.Brushes.White,
				rect.Left+12,
				rect.Top+2);
		}

		////////////////////////////////////////////////////////////////////////
		public void DeleteAction(CMovieActionBase action, CMovieScene scene, out bool bActionDeleted)
		{
			// Deletes by actor ID, so the whole actor is removed from the scene's action list, not
			// only this action; the flag always reports success.
			scene.GetActionList().DeleteActor(action.GetActorID());
			bActionDeleted=true;
		}

		////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		////////////////////////////////////////////////////////////////////////
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblTitle = new AltaRex.Control.APLabel();
			this.lblActorName = new AltaRex.Control.APLabel();
			this.edtActorName = new AltaRex.Control.APTextBox();
			this.lblSequence = new AltaRex.Control.APLabel();
			this.cmbSequence = new System.Windows.Forms.ComboBox();
			this.chkContinualAnimation = new AltaRex.Control.APCheckBox();
			this.edtPosX = new AltaRex.Control.APTextBox();
			this.lblPosX = new AltaRex.Control.APLabel();
			this.edtPosY = new AltaRex.Control.APTextBox();
			this.lbPosY = new AltaRex.Control.APLabel();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.FontSize = CRuntimeFont.EFontSize.SizeLargeUnderLine;
			this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblTitle.Location = new System.Drawing.Point(0, 0);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(248, 24);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "Display Actor Properties :";
			// 
			// lblActorName
			// 
			this.lblActorName.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblActorName.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblActorName.Location = new System.Drawing.Point(16, 32);
			this.lblActorName.Name = "lblActorName";
			this.lblActorName.Size = new System.Drawing.Size(88, 23);
			this.lblActorName.TabIndex = 1;
			this.lblActorName.Text = "Actor Name :";
			this.lblActorName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// edtActorName
			// 
			this.edtActorName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtActorName.Location = new System.Drawing.Point(120, 32);
			this.edtActorName.MaxLength = 20;
			this.edtActorName.Name = "edtActorName";
			this.edtActorName.Size = new System.Drawing.Size(176, 20);
			this.edtActorName.TabIndex = 2;
			this.edtActorName.Text = "";
			this.edtActorName.TextFilter = AltaRex.Control.APTextBox.EFilter.NOFILTER;
			// 
			// lblSequence
			// 
			this.lblSequence.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblSequence.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblSequence.Location = new System.Drawing.Point(16, 56);
			this.lblSequence.Name = "lblSequence";
			this.lblSequence.Size = new System.Drawing.Size(88, 32);
			this.lblSequence.TabIndex = 13;
			this.lblSequence.Text = "Animation Sequence :";
			this.lblSequence.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmbSequence
			// 
			this.cmbSequence.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSequence.Location = new System.Drawing.Point(120, 64);
			this.cmbSequence.Name = "cmbSequence";
			this.cmbSequence.Size = new System.Drawing.Size(176, 21);
			this.cmbSequence.TabIndex = 12;
			// 
			// chkContinualAnimation
			// 
			this.chkContinualAnimation.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkContinualAnimation.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.chkContinualAnimation.Location = new System.Drawing.Point(120, 88);
			this.chkContinualAnimation.Name = "chkContinualAnimation";
			this.chkContinualAnimation.Size = new System.Drawing.Size(168, 24);
			this.chkContinualAnimation.TabIndex = 14;
			this.chkContinualAnimation.Text = "Continual Animation";
			// 
			// edtPosX
			// 
			this.edtPosX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtPosX.Location = new System.Drawing.Point(120, 120);
			this.edtPosX.MaxLength = 20;
			this.edtPosX.Name = "edtPosX";
			this.edtPosX.Size = new System.Drawing.Size(32, 20);
			this.edtPosX.TabIndex = 16;
			this.edtPosX.Text = "";
			this.edtPosX.TextFilter = AltaRex.Control.APTextBox.EFilter.NUMERIC_ONLY;
			// 
			// lblPosX
			// 
			this.lblPosX.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblPosX.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblPosX.Location = new System.Drawing.Point(16, 120);
			this.lblPosX.Name = "lblPosX";
			this.lblPosX.Size = new System.Drawing.Size(88, 23);
			this.lblPosX.TabIndex = 15;
			this.lblPosX.Text = "Position :";
			this.lblPosX.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// edtPosY
			// 
			this.edtPosY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtPosY.Location = new System.Drawing.Point(168, 120);
			this.edtPosY.MaxLength = 20;
			this.edtPosY.Name = "edtPosY";
			this.edtPosY.Size = new System.Drawing.Size(32, 20);
			this.edtPosY.TabIndex = 17;
			this.edtPosY.Text = "";
			this.edtPosY.TextFilter = AltaRex.Control.APTextBox.EFilter.NUMERIC_ONLY;
			// 
			// lbPosY
			// 
			this.lbPosY.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lbPosY.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lbPosY.Location = new System.Drawing.Point(160, 120);
			this.lbPosY.Name = "lbPosY";
			this.lbPosY.Size = new System.Drawing.Size(8, 23);
			this.lbPosY.TabIndex = 18;
			this.lbPosY.Text = ",";
			this.lbPosY.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// APActionViewCreateActor
			// 
			this.Controls.Add(this.lbPosY);
			this.Controls.Add(this.edtPosY);
			this.Controls.Add(this.edtPosX);
			this.Controls.Add(this.lblPosX);
			this.Controls.Add(this.chkContinualAnimation);
			this.Controls.Add(this.lblSequence);
			this.Controls.Add(this.cmbSequence);
			this.Controls.Add(this.edtActorName);
			this.Controls.Add(this.lblActorName);
			this.Controls.Add(this.lblTitle);
			this.Name = "APActionViewCreateActor";
			this.Size = new System.Drawing.Size(320, 160);
			this.ResumeLayout(false);

		}
		#endregion

		////////////////////////////////////////////////////////////////////////
		public override bool ValidateContent()
		{
			// Names shorter than three characters, including an empty name, are refused with a
			// warning and the edit is not accepted.
			if(edtActorName.Text.Length<3)
			{
				System.Windows.Forms.MessageBox.Show(this,"Actor name must have 3 characters!","Create Actor Action",MessageBoxButtons.OK,MessageBoxIcon.Warning);

				return(false);
			}

			return(true);
		}
	}
	
	}
