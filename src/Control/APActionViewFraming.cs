/*
 * Edits a framing-move action. SetDataToFrom loads the framing size, the start position, the
 * target position and the duration into the panel, and SetFormToData writes the slider duration
 * and the parsed target back to the action. Editing either position box recomputes the
 * straight-line distance from the start position and caches it in m_nMoveDistance. Moving the
 * slider or changing a position then recomputes the speed from that cached distance, kept as an
 * integer scaled by 100 and shown with two decimals. DrawView and DeleteAction draw the action as
 * a line in the action list and remove it from the scene.
 */
using System.Drawing;
using System.ComponentModel;

namespace AltaRex.Control
{	
	/// <summary>
	/// ActionViewFraming の概要の説明です。
	/// </summary>
	public class APActionViewFraming : APActionViewBase, APActionList.IActionView
	{
		private APLabel lblTitle;
		private APLabel lblDurationValue;
		private AltaRex.ControlGeneric.APSlideNum slideDuration;
		private APLabel lblDuration;
		private APLabel lbPosY;
		private APTextBox edtPosY;
		private APTextBox edtPosX;
		private APLabel lblPosX;
		private APLabel lblSpeedInfo;
		private APLabel lblInformation;
		private APLabel lblMoveDistanceValue;
		private APLabel lblMoveDistance;
		private APLabel lblSpeedValue;
		private APLabel lblSpeed;
		/// <summary> 必要なデザイナ変数です。 </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Last distance computed by UpdateMoveDistance; UpdateSpeed reads it, so it must be
		/// current before the speed is refreshed.
		/// </summary>
		private int				m_nMoveDistance = 0;
		private SPoint			m_ptPosFrom;			// フレーミングの移動元の位置
		private SSize			m_szFraming;			// フレーミングのサイズ

		public APActionViewFraming()
		{
			InitializeComponent();
			
		}
		protected override void SetDataToFrom(CMovieActionBase action, CMovieScene scene)
		{
			CMovieActionFraming pAction = (CMovieActionFraming)action;

			// Size and start position are set before the edit boxes because assigning their Text
			// raises TextChanged, which measures from m_ptPosFrom and validates against
			// m_szFraming.
			m_szFraming = scene.GetFramingSize();
			m_ptPosFrom = GetFramingFromPosition(pAction, scene);
			this.edtPosX.Text = pAction.GetView().m_nX.ToString();
			this.edtPosY.Text = pAction.GetView().m_nY.ToString();

			this.slideDuration.SetValue(pAction.GetDuration());
		}
		protected override bool SetFormToData(CMovieActionBase action, CMovieScene scene)
		{
			CMovieActionFraming pAction = (CMovieActionFraming)action;
			
			pAction.SetDuration(this.slideDuration.GetValue());
			pAction.SetView(GetCompoMoveToPosition());
			
			return true;
		}
		public override bool ValidateContent()
		{
			return true;
		}
		private SPoint GetFramingFromPosition(CMovieActionFraming action, CMovieScene scene)
		{
			return new CMovieCalculator(scene).GetFramingPrevPos(action);
		}
		private int GetSpeedFromDuration(int nDuration)
		{
			if (nDuration <= 0)
			{
				return 0;
			}
			
			// Distance times 100 over duration, in integer division: distance 50 over duration 30
			// gives 166, which UpdateSpeed shows as 1.66.
			return this.m_nMoveDistance * 100 / nDuration;
		}
		private int GetDurationFromSpeed(int nSpeed)
		{
			if (nSpeed <= 0)
			{
				return 0;
			}
			return this.m_nMoveDistance * 100 / nSpeed;
		}
		private void SliderDurationUpdated(int nValue)
		{
			this.lblDurationValue.Text = FCToText.DurationToText(nValue);
			UpdateSpeed(nValue);
		}
		private void MoveToPositionUpdated()
		{
			// Distance comes first, since the speed is derived from it.
			UpdateMoveDistance();
			UpdateSpeed(this.slideDuration.GetValue());
		}
		private SPoint GetCompoMoveToPosition()
		{
			// 画面上の値
			int nX, nY;
			bool bXParse = FCMiscFormat.StringToInt(this.edtPosX.Text, out nX);
			bool bYParse = FCMiscFormat.StringToInt(this.edtPosY.Text, out nY);
			if ((bXParse == true) && (bYParse == true))
			{
				return APSceneEdit.ValidatePos(
					new SPoint(nX, nY), 
					this.m_szFraming.m_nSizeX, 
					this.m_szFraming.m_nSizeY);
			}
			else
			{
				// If either box fails to parse, this SPoint(true) is what SetFormToData stores as
				// the target.
				return new SPoint(true);
			}
		}
		private int CalcMoveDistance(SPoint ptMoveTo)
		{
			// An undefined start or target gives distance 0, which in turn makes the shown speed
			// 0.
			if ((this.m_ptPosFrom.IsUndef() == true) || (ptMoveTo.IsUndef()))
			{
				return 0;
			}
			else
			{
				return FCMiscGraph.Pythagorean(this.m_ptPosFrom, ptMoveTo);
			}
		}
		private void UpdateMoveDistance()
		{
			this.m_nMoveDistance = CalcMoveDistance(GetCompoMoveToPosition());
			this.lblMoveDistanceValue.Text = this.m_nMoveDistance.ToString();
		}
		private void UpdateSpeed(int nDurationValue)
		{
			int nSpeed = GetSpeedFromDuration(nDurationValue);
			this.lblSpeedValue.Text = (nSpeed / 100.0).ToString();
		}
		private void slideDuration_ValueChanged(int nValue)
		{
			SliderDurationUpdated(nValue);
		}
		private void slideDuration_ValueSlided(int nValue)
		{
			SliderDurationUpdated(nValue);
		}
		private void edtPosX_TextChanged(object sender, System.EventArgs e)
		{
			MoveToPositionUpdated();
		}
		private void edtPosY_TextChanged(object sender, System.EventArgs e)
		{
			MoveToPositionUpdated();
		}

		// @implements[interface APActionList.IActionView] /////////////////////////////////////////
		// 指定アクションをシーンのビューに描画する
		public void DrawView(CMovieActionBase action, 
							 Rectangle rect, 
							 CMovieScene scene,  
							 Graphics graph)
		{
			CMovieActionFraming curAction = (CMovieActionFraming)action;
			string strContent = "move Framing to (" 
									+ curAction.GetView().m_nX + ","
									+ curAction.GetView().m_nY + ")";
			// Icon at the row's top-left; the text starts 12 px right of it and 2 px down.
			graph.DrawImageUnscaled(CImgResource.Instance.GetImgActionFraming(), rect.Left, rect.Top);
			graph.DrawString(strContent, CRuntimeFont.Instance.GetFontPixelSmall(), Brushes.White, rect.Left + 12, rect.Top + 2);
		}
        public void DeleteAction(CMovieActionBase action,
                                 CMovieScene scene,
                                 out bool bActionDeleted)
        {
            // Deletion always succeeds here.
            scene.GetActionList().DeleteAction(action);
            bActionDeleted = true;
        }
		/// <summary> 使用されているリソースに後処理を実行します。 </summary>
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

		#region コンポーネント デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.lblTitle = new APLabel();
			this.lblDurationValue = new APLabel();
			this.slideDuration = new AltaRex.ControlGeneric.APSlideNum();
			this.lblDuration = new APLabel();
			this.lbPosY = new APLabel();
			this.edtPosY = new APTextBox();
			this.edtPosX = new APTextBox();
			this.lblPosX = new APLabel();
			this.lblSpeedInfo = new APLabel();
			this.lblInformation = new APLabel();
			this.lblMoveDistanceValue = new APLabel();
			this.lblMoveDistance = new APLabel();
			this.lblSpeedValue = new APLabel();
			this.lblSpeed = new APLabel();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.FontSize = CRuntimeFont.EFontSize.SizeLargeUnderLine;
			this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblTitle.Location = new System.Drawing.Point(0, 0);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(248, 24);
			this.lblTitle.TabIndex = 4;
			this.lblTitle.Text = "Move Framing Properties :";
			// 
			// lblDurationValue
			// 
			this.lblDurationValue.FontSize = CRuntimeFont.EFontSize.SizeMediumBold;
			this.lblDurationValue.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblDurationValue.Location = new System.Drawing.Point(128, 32);
			this.lblDurationValue.Name = "lblDurationValue";
			this.lblDurationValue.Size = new System.Drawing.Size(72, 23);
			this.lblDurationValue.TabIndex = 12;
			this.lblDurationValue.Text = "xxx";
			this.lblDurationValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// slideDuration
			// 
			this.slideDuration.Location = new System.Drawing.Point(200, 32);
			this.slideDuration.MaxSlideValue = 100;
			this.slideDuration.MinSlideValue = 1;
			this.slideDuration.MoveScale = 3;
			this.slideDuration.Name = "slideDuration";
			this.slideDuration.Size = new System.Drawing.Size(13, 24);
			this.slideDuration.TabIndex = 11;
			this.slideDuration.ValueSlided += new AltaRex.ControlGeneric.APSlideNum.ValueChangeHandler(this.slideDuration_ValueSlided);
			this.slideDuration.ValueChanged += new AltaRex.ControlGeneric.APSlideNum.ValueChangeHandler(this.slideDuration_ValueChanged);
			// 
			// lblDuration
			// 
			this.lblDuration.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblDuration.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblDuration.Location = new System.Drawing.Point(16, 32);
			this.lblDuration.Name = "lblDuration";
			this.lblDuration.Size = new System.Drawing.Size(112, 23);
			this.lblDuration.TabIndex = 10;
			this.lblDuration.Text = "Move Duration :";
			this.lblDuration.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lbPosY
			// 
			this.lbPosY.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lbPosY.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lbPosY.Location = new System.Drawing.Point(168, 64);
			this.lbPosY.Name = "lbPosY";
			this.lbPosY.Size = new System.Drawing.Size(8, 23);
			this.lbPosY.TabIndex = 33;
			this.lbPosY.Text = ",";
			this.lbPosY.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// edtPosY
			// 
			this.edtPosY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtPosY.Location = new System.Drawing.Point(176, 64);
			this.edtPosY.MaxLength = 20;
			this.edtPosY.Name = "edtPosY";
			this.edtPosY.Size = new System.Drawing.Size(32, 20);
			this.edtPosY.TabIndex = 32;
			this.edtPosY.Text = "";
			this.edtPosY.TextFilter = AltaRex.Control.APTextBox.EFilter.NUMERIC_ONLY;
			this.edtPosY.TextChanged += new System.EventHandler(this.edtPosY_TextChanged);
			// 
			// edtPosX
			// 
			this.edtPosX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtPosX.Location = new System.Drawing.Point(128, 64);
			this.edtPosX.MaxLength = 20;
			this.edtPosX.Name = "edtPosX";
			this.edtPosX.Size = new System.Drawing.Size(32, 20);
			this.edtPosX.TabIndex = 31;
			this.edtPosX.Text = "";
			this.edtPosX.TextFilter = AltaRex.Control.APTextBox.EFilter.NUMERIC_ONLY;
			this.edtPosX.TextChanged += new System.EventHandler(this.edtPosX_TextChanged);
			// 
			// lblPosX
			// 
			this.lblPosX.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblPosX.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblPosX.Location = new System.Drawing.Point(16, 64);
			this.lblPosX.Name = "lblPosX";
			this.lblPosX.Size = new System.Drawing.Size(104, 23);
			this.lblPosX.TabIndex = 30;
			this.lblPosX.Text = "Move position :";
			this.lblPosX.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblSpeedInfo
			// 
			this.lblSpeedInfo.FontSize = CRuntimeFont.EFontSize.SizeSmall;
			this.lblSpeedInfo.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblSpeedInfo.Location = new System.Drawing.Point(192, 152);
			this.lblSpeedInfo.Name = "lblSpeedInfo";
			this.lblSpeedInfo.Size = new System.Drawing.Size(88, 23);
			this.lblSpeedInfo.TabIndex = 29;
			this.lblSpeedInfo.Text = "pixels move at each frame.";
			this.lblSpeedInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblInformation
			// 
			this.lblInformation.FontSize = CRuntimeFont.EFontSize.SizeMediumUnderLine;
			this.lblInformation.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblInformation.Location = new System.Drawing.Point(8, 112);
			this.lblInformation.Name = "lblInformation";
			this.lblInformation.Size = new System.Drawing.Size(112, 23);
			this.lblInformation.TabIndex = 28;
			this.lblInformation.Text = "Information :";
			this.lblInformation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblMoveDistanceValue
			// 
			this.lblMoveDistanceValue.FontSize = CRuntimeFont.EFontSize.SizeMediumBold;
			this.lblMoveDistanceValue.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblMoveDistanceValue.Location = new System.Drawing.Point(144, 136);
			this.lblMoveDistanceValue.Name = "lblMoveDistanceValue";
			this.lblMoveDistanceValue.Size = new System.Drawing.Size(48, 23);
			this.lblMoveDistanceValue.TabIndex = 27;
			this.lblMoveDistanceValue.Text = "xxx";
			this.lblMoveDistanceValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblMoveDistance
			// 
			this.lblMoveDistance.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblMoveDistance.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblMoveDistance.Location = new System.Drawing.Point(24, 136);
			this.lblMoveDistance.Name = "lblMoveDistance";
			this.lblMoveDistance.Size = new System.Drawing.Size(112, 23);
			this.lblMoveDistance.TabIndex = 26;
			this.lblMoveDistance.Text = "Move Distance :";
			this.lblMoveDistance.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblSpeedValue
			// 
			this.lblSpeedValue.FontSize = CRuntimeFont.EFontSize.SizeMediumBold;
			this.lblSpeedValue.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblSpeedValue.Location = new System.Drawing.Point(144, 160);
			this.lblSpeedValue.Name = "lblSpeedValue";
			this.lblSpeedValue.Size = new System.Drawing.Size(48, 16);
			this.lblSpeedValue.TabIndex = 25;
			this.lblSpeedValue.Text = "xxx";
			this.lblSpeedValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblSpeed
			// 
			this.lblSpeed.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblSpeed.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblSpeed.Location = new System.Drawing.Point(24, 160);
			this.lblSpeed.Name = "lblSpeed";
			this.lblSpeed.Size = new System.Drawing.Size(112, 16);
			this.lblSpeed.TabIndex = 24;
			this.lblSpeed.Text = "Move Speed :";
			this.lblSpeed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// APActionViewFraming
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
			this.Controls.Add(this.lblDurationValue);
			this.Controls.Add(this.slideDuration);
			this.Controls.Add(this.lblDuration);
			this.Controls.Add(this.lblTitle);
			this.Name = "APActionViewFraming";
			this.Size = new System.Drawing.Size(288, 184);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
