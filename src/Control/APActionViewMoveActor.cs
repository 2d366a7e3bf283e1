/*
 * Edits one move-actor step of a scene and shows the move's distance and speed as the user types.
 * SetDataToFrom copies the action into the controls and SetFormToData writes them back. Between
 * those two calls, the edit-box and slider events recompute the values shown. The shared state is
 * the actor's component, the start point and the last computed distance. Speed is computed from
 * that distance, so the distance must be refreshed first. DrawView and DeleteAction serve the
 * action list without using any of the form's controls.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AltaRex.Control
{
	/// <summary>
	/// Summary description for APActionViewMoveActor.
	/// </summary>
	public class APActionViewMoveActor : APActionViewBase, APActionList.IActionView
	{
		private APLabel lblActorNameValue;
		private APLabel lblActorName;
		private APLabel lblTitle;
		private APLabel lblDuration;
		private APLabel lblDurationValue;
		private AltaRex.ControlGeneric.APSlideNum slideDuration;
		private System.Windows.Forms.ComboBox cmbSequence;
		private APLabel lblSequence;
		private APLabel lblSpeedValue;
		private APLabel lblSpeed;
		private APLabel lblMoveDistanceValue;
		private APLabel lblMoveDistance;
		private APLabel lblInformation;
		private APLabel lblSpeedInfo;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		//--------------------------------------------
		//  Construction / Destruction
		//--------------------------------------------

		public APActionViewMoveActor() 
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			InitializeComponentCustom();
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		//--------------------------------------------
		//  Public Methods
		//--------------------------------------------

		protected override void SetDataToFrom( CMovieActionBase action, CMovieScene scene)
		{
			CMovieActionMoveActor  actionMoveActor = (CMovieActionMoveActor)action;

			// m_compo must be set before anything else here, because MakeSequenceList reads its
			// type and data and GetCompoMoveToPosition passes it to APSceneEdit.ValidateCompoPos.
			m_compo = CMovieCompoCache.Instance.GetCompo( scene.GetActionList().GetActorCompoCode( actionMoveActor.GetActorID()));

			// show actor name
			lblActorNameValue.Text = scene.GetActionList().GetActorName( actionMoveActor.GetActorID());

			// create sequence list for firing action
			MakeSequenceList( actionMoveActor);

			// The start point is stored before the boxes are filled, because each Text assignment
			// raises TextChanged, which recomputes the distance from m_ptPosFrom. After X is set,
			// the distance briefly uses the old Y text; it is final once Y is set.
			m_ptPosFrom = GetCompoFromPosition( actionMoveActor, scene);
			edtPosX.Text = actionMoveActor.GetPosTo().m_nX.ToString();
			edtPosY.Text = actionMoveActor.GetPosTo().m_nY.ToString();

			// slide duration update will refresh actor position, move distance, speed
			slideDuration.SetValue( actionMoveActor.GetDuration());
		}
		protected override bool SetFormToData( CMovieActionBase action, CMovieScene scene)
		{

			CMovieActionMoveActor  actionMoveActor = (CMovieActionMoveActor)action;

			// set duration of the frame.
			actionMoveActor.SetDuration( slideDuration.GetValue());
			// The position is parsed again from the boxes. If either box fails to parse, the
			// undefined point returned by GetCompoMoveToPosition is what gets stored.
			actionMoveActor.SetPosTo( GetCompoMoveToPosition());
	
			// Index 0 is the automatic entry that MakeSequenceList always adds first. That entry
			// and an empty selection both fall back to SetAnimSequenceAutoSelect; any other item
			// carries the sequence code as its key.
			if( cmbSequence.SelectedIndex != 0 && ( cmbSequence.SelectedItem != null))
			{
				CKeyPair  keypair = (CKeyPair)cmbSequence.SelectedItem;
				actionMoveActor.SetAnimSequence( keypair.GetKeyString());	
			}
			else
			{
				actionMoveActor.SetAnimSequenceAutoSelect();
			} 			
	
			return true;
		}
		/// <summary>
		/// No check is made, so every form state is accepted.
		/// </summary>
		public override bool ValidateContent()
		{
			return true;
		}

		//--------------------------------------------
		//  Other Private Methods
		//--------------------------------------------

		private SPoint GetCompoFromPosition( CMovieActionMoveActor action, CMovieScene scene)
		{
			CMovieCalculator calc = new CMovieCalculator( scene);
			SPoint pt = calc.GetActorPrevPos( action);
			return pt;
		}

		/// <summary>
		/// Speed is kept in hundredths so that integer division keeps two decimals. For example,
		/// distance 50 and duration 20 give 5000/20 = 250, shown as 2.5, and distance 10 with
		/// duration 3 gives 333, shown as 3.33. A non-positive duration gives 0 instead of dividing
		/// by zero.
		/// </summary>
		private int GetSpeedFromDuration( int nDuration)
		{
			if( nDuration <= 0)
			{
				return 0;
			}

			return m_nMoveDistance * 100 / nDuration;
		}
		private int GetDurationFromSpeed( int nSpeed)
		{
			if( nSpeed <= 0)
			{
				return 0;
			}

			return m_nMoveDistance * 100 / nSpeed;
		}

		private void SliderDurationUpdated( int nValue)
		{
			// update duration value
			lblDurationValue.Text = FCToText.DurationToText( nValue);

			// update speed
			UpdateSpeed( nValue);
		}
		/// <summary>
		/// UpdateMoveDistance must run before UpdateSpeed, since the speed reads the
		/// m_nMoveDistance that it stores.
		/// </summary>
		private void MoveToPositionUpdated()
		{
			UpdateMoveDistance();

			// update others
			UpdateSpeed( this.slideDuration.GetValue());
		}

		/// <summary>
		/// Both boxes must parse. The point is then passed through APSceneEdit.ValidateCompoPos
		/// with the current component; otherwise the undefined point is returned.
		/// </summary>
		private SPoint GetCompoMoveToPosition()
		{
			int nX;
			int nY;

			if( FCMiscFormat.StringToInt( edtPosX.Text, out nX) && FCMiscFormat.StringToInt( edtPosY.Text, out nY))
			{
				return APSceneEdit.ValidateCompoPos( new SPoint( nX, nY), m_compo);
			}

			// undefined position
			return new SPoint( true);
		}
		private int CalcMoveDistance( SPoint ptMoveTo)
		{
			// If either end is undefined the distance is 0, which also makes the speed show 0.
			if( m_ptPosFrom.IsUndef() || ptMoveTo.IsUndef())
			{
				return 0;
			}

			return FCMiscGraph.Pythagorean( m_ptPosFrom, ptMoveTo);
		}
		private void UpdateMoveDistance()
		{
			m_nMoveDistance = CalcMoveDistance( GetCompoMoveToPosition());
			lblMoveDistanceValue.Text = m_nMoveDistance.ToString();
		}
		private void UpdateSpeed( int nDurationValue)
		{
			int nSpeed = GetSpeedFromDuration( nDurationValue);
			lblSpeedValue.Text = ( (double)nSpeed / 100).ToString();
		}

		private void MakeSequenceList( CMovieActionMoveActor action)
		{
			CCompoImgSeq imgSeq = null;
			
			cmbSequence.Items.Clear();
			// Entry 0 has a null key and stays selected unless a matching sequence is found.
			// Animation i is stored at index i+1, which is why a match at i selects i+1.
			cmbSequence.Items.Add( new CKeyPair( null, FCToText.GetSequenceNameFromCode( null)));
			cmbSequence.SelectedIndex = 0;

			if( m_compo.GetTypeCompo() == CComponent.EType.SPRITE)
			{
				imgSeq = ((CCompoDataSprite)m_compo.GetData()).GetImgSeq();
			}

			if( m_compo.GetTypeCompo() == CComponent.EType.FLAT)
			{
				imgSeq = ((CCompoDataFlat)m_compo.GetData()).GetImgSeq();
			}
			

			for( int i = 0; i < imgSeq.GetAnimCount(); i ++)
			{
				CCompoImgAnim pAnim = imgSeq.GetAnim( i);
				
				// The label is the sequence name followed by its total duration in parentheses.
				string sLabel = FCToText.GetSequenceNameFromCode( pAnim.GetCode()) + " (" + FCToText.DurationToText( pAnim.GetTotalDuration()) + ")";

				cmbSequence.Items.Add( new CKeyPair( pAnim.GetCode(), sLabel));

				if( action.GetAnimSequence() == pAnim.GetCode())
				{
					cmbSequence.SelectedIndex = i + 1;
				}
			}		
		}
		//--------------------------------------------
		//  IActionView Implementation
		//--------------------------------------------

		//
		// Draw Action View
		//
		public void DrawView( CMovieActionBase action, Rectangle rect, CMovieScene scene, Graphics graph)
		{
			CMovieActionMoveActor  actionMoveActor = (CMovieActionMoveActor)action;
			// The row shows the move icon at the top-left corner and, 12 px to its right and 2 px
			// down, text such as "move [name] to (x,y)", taken from the action rather than from
			// the form.
			string  sInfoText = "move [" + scene.GetActionList().GetActorName( actionMoveActor.GetActorID()) + "] to (" +
				actionMoveActor.GetPosTo().m_nX + "," + actionMoveActor.GetPosTo().m_nY + ")";

			// actor image
			graph.DrawImageUnscaled( CImgResource.Instance.GetImgActionMove(), rect.Left, rect.Top);

			// information text
			graph.DrawString( sInfoText, CRuntimeFont.Instance.GetFontPixelSmall(), Brushes.White, rect.Left + 12, rect.Top + 2);
		}

		//
		// Delete Action
		//
		public void DeleteAction( CMovieActionBase action, CMovieScene scene, out bool bActionDeleted)
		{
			// The action is removed from the scene's list and deletion is always reported.
			scene.GetActionList().DeleteAction( action);

			bActionDeleted = true;
		}


		#region Regacy Code

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponentCustom()
		{
		}

		private void InitializeComponent()
		{
			this.lblActorNameValue = new APLabel();
			this.lblActorName = new APLabel();
			this.lblTitle = new APLabel();
			this.lblDuration = new APLabel();
			this.slideDuration = new AltaRex.ControlGeneric.APSlideNum();
			this.lblDurationValue = new APLabel();
			this.cmbSequence = new System.Windows.Forms.ComboBox();
			this.lblSequence = new APLabel();
			this.lblSpeedValue = new APLabel();
			this.lblSpeed = new APLabel();
			this.lblMoveDistanceValue = new APLabel();
			this.lblMoveDistance = new APLabel();
			this.lblInformation = new APLabel();
			this.lblSpeedInfo = new APLabel();
			this.lbPosY = new APLabel();
			this.edtPosY = new APTextBox();
			this.edtPosX = new APTextBox();
			this.lblPosX = new APLabel();
			this.SuspendLayout();
			// 
			// lblActorNameValue
			// 
			this.lblActorNameValue.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblActorNameValue.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblActorNameValue.Location = new System.Drawing.Point(128, 32);
			this.lblActorNameValue.Name = "lblActorNameValue";
			this.lblActorNameValue.Size = new System.Drawing.Size(176, 23);
			this.lblActorNameValue.TabIndex = 6;
			this.lblActorNameValue.Text = "xxx";
			this.lblActorNameValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblActorName
			// 
			this.lblActorName.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblActorName.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblActorName.Location = new System.Drawing.Point(16, 32);
			this.lblActorName.Name = "lblActorName";
			this.lblActorName.Size = new System.Drawing.Size(104, 23);
			this.lblActorName.TabIndex = 5;
			this.lblActorName.Text = "Actor Name :";
			this.lblActorName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblTitle
			// 
			this.lblTitle.FontSize = CRuntimeFont.EFontSize.SizeLargeUnderLine;
			this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblTitle.Location = new System.Drawing.Point(0, 0);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(248, 24);
			this.lblTitle.TabIndex = 4;
			this.lblTitle.Text = "Move Actor Properties :";
			// 
			// lblDuration
			// 
			this.lblDuration.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblDuration.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblDuration.Location = new System.Drawing.Point(16, 56);
			this.lblDuration.Name = "lblDuration";
			this.lblDuration.Size = new System.Drawing.Size(104, 23);
			this.lblDuration.TabIndex = 7;
			this.lblDuration.Text = "Move Duration :";
			this.lblDuration.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// slideDuration
			// 
			this.slideDuration.Location = new System.Drawing.Point(200, 56);
			this.slideDuration.MaxSlideValue = 600;
			this.slideDuration.MinSlideValue = 1;
			this.slideDuration.MoveScale = 3;
			this.slideDuration.Name = "slideDuration";
			this.slideDuration.Size = new System.Drawing.Size(13, 24);
			this.slideDuration.TabIndex = 8;
			this.slideDuration.ValueSlided += new AltaRex.ControlGeneric.APSlideNum.ValueChangeHandler(this.slideDuration_ValueSlided);
			this.slideDuration.ValueChanged += new AltaRex.ControlGeneric.APSlideNum.ValueChangeHandler(this.slideDuration_ValueChanged);
			// 
			// lblDurationValue
			// 
			this.lblDurationValue.FontSize = CRuntimeFont.EFontSize.SizeMediumBold;
			this.lblDurationValue.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblDurationValue.Location = new System.Drawing.Point(128, 56);
			this.lblDurationValue.Name = "lblDurationValue";
			this.lblDurationValue.Size = new System.Drawing.Size(72, 23);
			this.lblDurationValue.TabIndex = 9;
			this.lblDurationValue.Text = "xxx";
			this.lblDurationValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmbSequence
			// 
			this.cmbSequence.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSequence.Location = new System.Drawing.Point(128, 88);
			this.cmbSequence.Name = "cmbSequence";
			this.cmbSequence.Size = new System.Drawing.Size(176, 21);
			this.cmbSequence.TabIndex = 10;
			// 
			// lblSequence
			// 
			this.lblSequence.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblSequence.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblSequence.Location = new System.Drawing.Point(16, 88);
			this.lblSequence.Name = "lblSequence";
			this.lblSequence.Size = new System.Drawing.Size(104, 24);
			this.lblSequence.TabIndex = 11;
			this.lblSequence.Text = "Animation Sequence :";
			this.lblSequence.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblSpeedValue
			// 
			this.lblSpeedValue.FontSize = CRuntimeFont.EFontSize.SizeMediumBold;
			this.lblSpeedValue.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblSpeedValue.Location = new System.Drawing.Point(144, 216);
			this.lblSpeedValue.Name = "lblSpeedValue";
			this.lblSpeedValue.Size = new System.Drawing.Size(48, 16);
			this.lblSpeedValue.TabIndex = 14;
			this.lblSpeedValue.Text = "xxx";
			this.lblSpeedValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblSpeed
			// 
			this.lblSpeed.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblSpeed.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblSpeed.Location = new System.Drawing.Point(24, 216);
			this.lblSpeed.Name = "lblSpeed";
			this.lblSpeed.Size = new System.Drawing.Size(112, 16);
			this.lblSpeed.TabIndex = 12;
			this.lblSpeed.Text = "Move Speed :";
			this.lblSpeed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblMoveDistanceValue
			// 
			this.lblMoveDistanceValue.FontSize = CRuntimeFont.EFontSize.SizeMediumBold;
			this.lblMoveDistanceValue.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblMoveDistanceValue.Location = new System.Drawing.Point(144, 192);
			this.lblMoveDistanceValue.Name = "lblMoveDistanceValue";
			this.lblMoveDistanceValue.Size = new System.Drawing.Size(48, 23);
			this.lblMoveDistanceValue.TabIndex = 17;
			this.lblMoveDistanceValue.Text = "xxx";
			this.lblMoveDistanceValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblMoveDistance
			// 
			this.lblMoveDistance.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblMoveDistance.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblMoveDistance.Location = new System.Drawing.Point(24, 192);
			this.lblMoveDistance.Name = "lblMoveDistance";
			this.lblMoveDistance.Size = new System.Drawing.Size(112, 23);
			this.lblMoveDistance.TabIndex = 16;
			this.lblMoveDistance.Text = "Move Distance :";
			this.lblMoveDistance.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblInformation
			// 
			this.lblInformation.FontSize = CRuntimeFont.EFontSize.SizeMediumUnderLine;
			this.lblInformation.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblInformation.Location = new System.Drawing.Point(8, 168);
			this.lblInformation.Name = "lblInformation";
			this.lblInformation.Size = new System.Drawing.Size(112, 23);
			this.lblInformation.TabIndex = 18;
			this.lblInformation.Text = "Information :";
			this.lblInformation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblSpeedInfo
			// 
			this.lblSpeedInfo.FontSize = CRuntimeFont.EFontSize.SizeSmall;
			this.lblSpeedInfo.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblSpeedInfo.Location = new System.Drawing.Point(192, 208);
			this.lblSpeedInfo.Name = "lblSpeedInfo";
			this.lblSpeedInfo.Size = new System.Drawing.Size(88, 23);
			this.lblSpeedInfo.TabIndex = 19;
			this.lblSpeedInfo.Text = "pixels move at each frame.";
			this.lblSpeedInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lbPosY
			// 
			this.lbPosY.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lbPosY.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lbPosY.Location = new System.Drawing.Point(168, 120);
			this.lbPosY.Name = "lbPosY";
			this.lbPosY.Size = new System.Drawing.Size(8, 23);
			this.lbPosY.TabIndex = 23;
			this.lbPosY.Text = ",";
			this.lbPosY.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// edtPosY
			// 
			this.edtPosY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtPosY.Location = new System.Drawing.Point(176, 120);
			this.edtPosY.MaxLength = 20;
			this.edtPosY.Name = "edtPosY";
			this.edtPosY.Size = new System.Drawing.Size(32, 20);
			this.edtPosY.TabIndex = 22;
			this.edtPosY.Text = "";
			this.edtPosY.TextFilter = AltaRex.Control.APTextBox.EFilter.NUMERIC_ONLY;
			this.edtPosY.TextChanged += new System.EventHandler(this.edtPosY_TextChanged);
			// 
			// edtPosX
			// 
			this.edtPosX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtPosX.Location = new System.Drawing.Point(128, 120);
			this.edtPosX.MaxLength = 20;
			this.edtPosX.Name = "edtPosX";
			this.edtPosX.Size = new System.Drawing.Size(32, 20);
			this.edtPosX.TabIndex = 21;
			this.edtPosX.Text = "";
			this.edtPosX.TextFilter = AltaRex.Control.APTextBox.EFilter.NUMERIC_ONLY;
			this.edtPosX.TextChanged += new System.EventHandler(this.edtPosX_TextChanged);
			// 
			// lblPosX
			// 
			this.lblPosX.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblPosX.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblPosX.Location = new System.Drawing.Point(16, 120);
			this.lblPosX.Name = "lblPosX";
			this.lblPosX.Size = new System.Drawing.Size(104, 23);
			this.lblPosX.TabIndex = 20;
			this.lblPosX.Text = "Move position :";
			this.lblPosX.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// APActionViewMoveActor
			// 
			this.Controls.Add(this.lbPosY);
			this.Controls.Add(this.edtPosY);
			this.Controls.Add(this.edtPosX);
			this.Controls.Add(this.lblPosX);
			this.Controls.Add(this.lblSpeedInfo);
			this.Controls.Add(this.lblInformation);
			this.Controls.Add(this.lblMoveDistanceValue);
			this.Controls.Add(this.lblMoveDistance);
			this.Controls.Add(this.lblSpeedValue);
			this.Controls.Add(this.lblSpeed);
			this.Controls.Add(this.lblSequence);
			this.Controls.Add(this.cmbSequence);
			this.Controls.Add(this.lblDurationValue);
			this.Controls.Add(this.slideDuration);
			this.Controls.Add(this.lblDuration);
			this.Controls.Add(this.lblActorNameValue);
			this.Controls.Add(this.lblActorName);
			this.Controls.Add(this.lblTitle);
			this.Name = "APActionViewMoveActor";
			this.Size = new System.Drawing.Size(312, 240);
			this.ResumeLayout(false);

		}
		#endregion


		/// <summary>
		/// The slider's ValueSlided and ValueChanged events both route here, so the labels update
		/// during a drag as well as after it.
		/// </summary>
		private void slideDuration_ValueChanged(int nValue)
		{
			this.SliderDurationUpdated( nValue);
		}

		private void slideDuration_ValueSlided(int nValue)
		{
			this.SliderDurationUpdated( nValue);
		}

		/// <summary>
		/// Each keystroke in either box recomputes the distance and speed.
		/// </summary>
		private void edtPosX_TextChanged(object sender, System.EventArgs e)
		{
			this.MoveToPositionUpdated();
		}

		private void edtPosY_TextChanged(object sender, System.EventArgs e)
		{
			this.MoveToPositionUpdated();		
		}

		#endregion

		#region Private Fields
		/// <summary>
		/// This is the actor's component, looked up in SetDataToFrom and used to build the sequence
		/// list and to validate the target position.
		/// </summary>
		private CComponent m_compo = null;

		/// <summary>
		/// This is the actor's position before this step, as computed by CMovieCalculator; it is
		/// the start point for the distance.
		/// </summary>
		private SPoint	m_ptPosFrom;
		/// <summary>
		/// This is the last distance computed from the boxes; it is read by GetSpeedFromDuration.
		/// </summary>
		private int m_nMoveDistance = 0;

		private APLabel lbPosY;
		private APTextBox edtPosY;
		private APTextBox edtPosX;
		private APLabel lblPosX;
		#endregion
	}
}
