/*
 * Base option panel that reacts to a click in one of three ways, chosen by ClickAction, and keeps
 * the selection state in a COptionController shared by the panels registered with it. SELECT
 * always makes this panel the selected one. CHECK toggles between this panel and no selection.
 * SWITCH selects this panel, but a second click within five seconds on a panel that is already
 * selected hides it and shows and selects its partner panel. Before any click has effect, the
 * panel must be attached to a controller, either a shared one or one it creates for itself.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AltaRex.Control
{
	/// <summary>
	/// Classe de base des controles APSelectOption
	/// </summary>
	public class APSelectOption : System.Windows.Forms.UserControl
	{
		#region Constantes

		/// <summary>
		/// Length in seconds of the window in which a click counts as the quick second click for
		/// SWITCH.
		/// </summary>
		private const int CLICKTWICE_SECOND = 5;

		#endregion

		#region Enumeration

		public enum EClickAction
		{
			/// <summary>
			/// Sélectionne l'option
			/// </summary>
			SELECT,
			/// <summary>
			/// CHECKBOX - Sélectionne ou désectionne l'option
			/// </summary>
			CHECK,
			/// <summary>
			/// Check even the option is already selected,
			/// if user has already clic2 in CLICKTWICE_SECOND seconds,
			/// then switch to other controle
			/// </summary>
			SWITCH
		}
		#endregion
		#region Attributs

		/// <summary>
		/// Controller - Manage the Select/UnSelect behavior
		/// </summary>
		protected COptionController m_controller;
		/// <summary>
		/// Behavior when user clic
		/// </summary>
		protected EClickAction m_nAction;
		/// <summary>
		/// You can set a ctrl take your behavior
		/// </summary>
		protected APSelectOptionImg m_ctrlSwitchNext;
		/// <summary>
		/// Store the time of last click to see if CLICKTWICE_SECOND is passed or not
		/// </summary>
		protected DateTime m_dLastClick;

		#endregion
		#region de.base

		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion
		#region Constructor


		public APSelectOption()
		{
			m_controller		= null;
			m_nAction			= EClickAction.SELECT;
			m_ctrlSwitchNext	= null;
			// MinValue makes the first click fall far outside the window, so the first click can
			// never switch.
			m_dLastClick		= DateTime.MinValue;

			// Cet appel est requis par le concepteur.
			InitializeComponent();
		}


		#endregion
		#region Public

		/// <summary>
		/// Appel le controller pour savoir si le controle est selected
		/// </summary>
		public bool IsSelected()
		{
			// A panel with no controller always reports that it is not selected.
			if( m_controller == null )
				return false;

			return m_controller.IsSelected( this );
		}

		/// <summary>
		/// Set la propriété Selected
		/// </summary>
		public void SetSelected()
		{
			this.SetSelected( true );
		}

		public void SetUnSelected()
		{
			this.SetUnSelected( true );
		}

		/// <summary>
		/// The flag is passed unchanged to the controller along with this panel.
		/// </summary>
		public void SetSelected( bool bOnSelectionChanged )
		{
			if( m_controller == null )
				return;

			m_controller.SetCtrlSelected( this, bOnSelectionChanged );
		}

		public void SetUnSelected( bool bOnSelectionChanged )
		{
			if( m_controller == null )
				return;

			// Passes null rather than this, so the request does not depend on which panel is
			// currently selected.
			m_controller.SetCtrlSelected( null, bOnSelectionChanged );
		}

		/// <summary>
		/// Permet d'affecter un controle pour l'évênement SWITH
		/// </summary>
		public void SetSwitchNext( APSelectOptionImg ctrl )
		{
			// The partner is shown in place of this panel when SWITCH fires; null turns the
			// hand-off off.
			m_ctrlSwitchNext = ctrl;
		}

		#endregion
		#region Protected
		
		/// <summary>
		/// Permet de savoir si le click en cours intervient dans le CLICKTWICE_SECOND écoulé depuis le precédent click.
		/// </summary>
		protected bool CheckTimeClickTwice()
		{
			TimeSpan span = DateTime.Now.Subtract( m_dLastClick );
			// The test is inclusive: a click exactly 5.0 s after the last one counts, and one 5.1
			// s after does not.
			return span.TotalSeconds <= CLICKTWICE_SECOND;
		}

		#endregion

		#region Attach to COptionController

		/// <summary>
		/// Allow to attach this object to a controller.
		/// </summary>
		/// <param name="controller"></param>
		public void AttachToController( COptionController controller )
		{
			// The field is set before Register is called, and a null controller throws at
			// Register.
			m_controller = controller ;
			m_controller.Register( this );
		}

		/// <summary>
		/// Allow to construct its own controller
		/// </summary>
		public void AttachToSelf( COptionController.SelectionChangedEventHandler handler )
		{
			// The new controller belongs to this panel alone, so the handler receives only this
			// panel's selection changes.
			m_controller = new COptionController() ;

			// Attach Handler
			m_controller.SelectionChanged += handler;

			// Attach Registration
			m_controller.Register(this);
		}

		#endregion

		#region Implementation

		/// <summary>
		/// Nettoyage des ressources utilisées.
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

		#region Código generado por el Diseñador de componentes

		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.Name = "APSelectOption";
			this.Click += new System.EventHandler(this.APSelectOption_Click);
		}

		#endregion

		[System.ComponentModel.BrowsableAttribute(true), 
		System.ComponentModel.CategoryAttribute("Behavior"), 
		System.ComponentModel.Description("Click Action.")]
		public EClickAction ClickAction
		{
			get
			{
				return m_nAction;
			}
			set
			{
				m_nAction = value;
			}
		}

		#endregion
		#region Process UI

		private void APSelectOption_Click(object sender, System.EventArgs e)
		{	
			if( m_controller != null )
			{
				switch( m_nAction )
				{
					case EClickAction.SELECT:
					{
						m_controller.SetCtrlSelected( this );
						break;
					}
					case EClickAction.CHECK:
					{
						// Toggles the selection: passing null when this panel is already selected
						// leaves nothing selected.
						m_controller.SetCtrlSelected( IsSelected() ? null : this );
						break;
					}
					case EClickAction.SWITCH:
					{
						// If the user has already click2 in D CLICKTWICE_SECOND 
						// AND the Image is already selected
						if( m_controller.IsSelected( this ) &&
							m_ctrlSwitchNext != null &&
							this.CheckTimeClickTwice() )
						{
							// The partner is shown, this panel is hidden, and then the partner is
							// selected, so the visible panel ends up holding the selection.
							m_ctrlSwitchNext.Visible = true;						
							this.Visible = false;
							m_controller.SetCtrlSelected( m_ctrlSwitchNext );
						}
						else
						{
							m_controller.SetCtrlSelected( this );												
						}
						break;
					}
				}
			}
			// The time is recorded on every click, even with no controller, so the window always
			// counts from the latest click.
			m_dLastClick = DateTime.Now;
		}

		#endregion
	}
}
