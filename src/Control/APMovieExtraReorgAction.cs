/*
 * Reassigns the editor row of every action in the current scene so that actors whose active time
 * spans overlap never share a row. CreateActorMap first reduces each actor to one span, from its
 * earliest action start to its latest action end. ReorganizeActionList then walks actors in ID
 * order and asks FindFirstFreeLine for the lowest row not used by an earlier overlapping actor. It
 * writes that row into each of the actor's actions. Only the editor layout changes; action times
 * and durations are left as they are.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AltaRex.Control
{
	/// <summary>
	/// Description résumée de APMovieExtraReorgAction.
	/// </summary>
	public class APMovieExtraReorgAction : System.Windows.Forms.UserControl
	{
		private CMovieScene				m_scene=null;
        private APButtonText btnApply;
        private APLabel lblDesc1;
        private APLabel lblTitle;

		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// A null scene disables the whole control, so the Apply button can only be clicked when a
		/// scene exists.
		/// </summary>
		public APMovieExtraReorgAction(CEditMovieSelection selection)
		{
			m_scene				= selection.GetCurrentScene();

			if (m_scene == null)
				Enabled	= false;

			InitializeComponent();
		}

		//----------------------------------------------------------------------------
		private void ReorganizeActionList(CMovieActionList actionLst)
		{
			int[] arrMin, arrMax, arrLine;

			// The three arrays are indexed by actor ID and are only meaningful together.
			CreateActorMap(actionLst, out arrMin, out arrMax, out arrLine);

			for (int iActorCurrent = 0; iActorCurrent < actionLst.GetActorCount(); iActorCurrent++)
			{
				// Greedy in ID order. For example, with A over [0,10), B over [5,15) and C over
				// [10,20), A gets row 0, B overlaps A and gets row 1, and C overlaps only B and
				// gets row 0.
				arrLine[iActorCurrent]	= FindFirstFreeLine(iActorCurrent, arrMin, arrMax, arrLine);

				// Every action is scanned once per actor, so the cost is the actor count times the
				// action count.
				for (int iIndex=0; iIndex<actionLst.GetActionCount(); iIndex++)
				{
					CMovieActionBase action = actionLst.GetAction(iIndex);
					if (action.GetActorID() == iActorCurrent)
						action.SetEditorLine((byte)arrLine[iActorCurrent]);
				}
			}
		}

		//----------------------------------------------------------------------------
		private int FindFirstFreeLine(int iActorToFind, int[] arrMin, int[] arrMax, int[] arrLine)
		{
			// Collects the rows already taken by lower-numbered actors whose spans overlap this
			// one; higher IDs have no row yet.
			Hashtable union = new Hashtable();

			for (int iIndex=0; iIndex<iActorToFind; iIndex++)
			{
				if (BoundOverlap(arrMin[iIndex], arrMax[iIndex], arrMin[iActorToFind], arrMax[iActorToFind]))
					union[arrLine[iIndex]] = true;
			}

			// Returns the lowest free row from 0 to 98; if all of those are taken, every further
			// actor falls back to row 99.
			for (int iLine = 0; iLine < 99; iLine++)
			{
				if (!union.Contains(iLine))
					return iLine;
			}

			return 99;
		}

		//----------------------------------------------------------------------------
		private bool BoundOverlap(int nMin1, int nMax1, int nMin2, int nMax2)
		{
			// Spans are half-open [min, max), so touching spans do not overlap: [0,10) and [10,20)
			// fail all four tests. The second pair of tests catches one span lying fully inside
			// the other, such as [0,20) around [5,10). An actor with no actions keeps (-1, -1),
			// never overlaps anything and lands on row 0.
			if ((nMin2 >= nMin1) && (nMin2 < nMax1) ||
				(nMax2 > nMin1)	&& (nMax2 <= nMax1))
				return true;

			if ((nMin1 >= nMin2) && (nMin1 < nMax2) ||
				(nMax1 > nMin2) && (nMax1 <= nMax2))
				return true;

			return false;
		}

		//----------------------------------------------------------------------------
		private void CreateActorMap(CMovieActionList actionLst, out int[] arrMin, out int[] arrMax, out int[] arrLine)
		{
			// Actor IDs in the actions must be below GetActorCount(), because they are used
			// directly as array indexes.
			arrMin	= new int[actionLst.GetActorCount()];
			arrMax	= new int[actionLst.GetActorCount()];
			arrLine	= new int[actionLst.GetActorCount()];

			for (int iIndex = 0; iIndex < actionLst.GetActorCount(); iIndex++)
			{
				// -1 marks "no action seen yet", so the first action of an actor always sets both
				// bounds.
				arrMin[iIndex]	= -1;
				arrMax[iIndex]	= -1;
				arrLine[iIndex]	= -1;
			}

			for (int iAction = 0; iAction < actionLst.GetActionCount(); iAction++)
			{
				CMovieActionBase action = actionLst.GetAction(iAction);
				int iActorID = action.GetActorID();

				// Actions with actor ID -1 belong to no actor and play no part in the spans.
				if (iActorID != -1)
				{
					// For example, actions (time 5, duration 3) and (time 2, duration 4) give min
					// 2 and max 8, so the span is [2,8).
					if ((arrMin[iActorID] > action.GetTime()) || (arrMin[iActorID] == -1))
						arrMin[iActorID] = action.GetTime();
					if ((arrMax[iActorID] < action.GetTime() + action.GetDuration()) || (arrMax[iActorID] == -1))
						arrMax[iActorID] = action.GetTime() + action.GetDuration();
				}
			}
		}
		//----------------------------------------------------------------------------

		/// <summary>
		/// Libérer les ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if (components != null) 
					components.Dispose();

			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur de composants
		
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne pas modifier
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
            this.btnApply = new AltaRex.Control.APButtonText();
            this.lblDesc1 = new AltaRex.Control.APLabel();
            this.lblTitle = new AltaRex.Control.APLabel();
            this.SuspendLayout();
            // 
            // btnApply
            // 
            this.btnApply.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLarge;
            this.btnApply.Location = new System.Drawing.Point(128, 80);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(224, 32);
            this.btnApply.TabIndex = 13;
            this.btnApply.Text = "Reorganize actions list";
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // lblDesc1
            // 
            this.lblDesc1.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
            this.lblDesc1.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
            this.lblDesc1.Location = new System.Drawing.Point(8, 40);
            this.lblDesc1.Name = "lblDesc1";
            this.lblDesc1.Size = new System.Drawing.Size(344, 40);
            this.lblDesc1.TabIndex = 12;
            this.lblDesc1.Text = "This function will reorganize the action list line (vertical) position. No change" +
                " will be made to the movie, only the edition layout will be updated.";
            // 
            // lblTitle
            // 
            this.lblTitle.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeTitleUnderLine;
            this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
            this.lblTitle.Location = new System.Drawing.Point(8, 8);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(336, 32);
            this.lblTitle.TabIndex = 11;
            this.lblTitle.Text = "Reorganize Action List";
            // 
            // APMovieExtraReorgAction
            // 
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.lblDesc1);
            this.Controls.Add(this.lblTitle);
            this.Name = "APMovieExtraReorgAction";
            this.Size = new System.Drawing.Size(360, 120);
            this.ResumeLayout(false);

		}
		#endregion

		private void btnApply_Click(object sender, System.EventArgs e)
		{
			if (MessageBox.Show(this, "Are you sure you want to reorganize all the action position?", "Reorganize action list", MessageBoxButtons.OKCancel, MessageBoxIcon.Question)== DialogResult.OK)
			{
				ReorganizeActionList(m_scene.GetActionList());

				MessageBox.Show(this, "Action list reorganization completed.", "Reorganize action list", MessageBoxButtons.OK, MessageBoxIcon.Information);
				// Closing the hosting dialog with OK signals that the scene's layout changed.
				ParentForm.DialogResult = DialogResult.OK;
			}
		}
	}
}
