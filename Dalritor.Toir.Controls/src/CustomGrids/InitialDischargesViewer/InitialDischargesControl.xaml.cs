namespace Dalritor.Toir.Controls.CustomGrids.InitialDischargesViewer
{
    using System.Windows.Input;

    /// <summary>
    /// Restituisce la view che mostra le fasi iniziali sblocco
    /// </summary>
    public partial class InitialDischargesControl
    {
        #region Construction

        /// <summary>
        /// Inizializza una nuova instanza della <see cref="InitialDischargesControl"/> class.
        /// </summary>
        public InitialDischargesControl()
        {
            // Builds the named elements declared in the XAML.
            this.InitializeComponent();
        }

        #endregion



        #region Properties

        /// <summary>
        /// Accede all'id del controllo
        /// </summary>
        public string ControlId { get; set; }

        /// <summary>
        /// Accede al titolo del controllo
        /// </summary>
        public string ControlTitle { get; set; }

        #endregion



        #region Methods

        /// <summary>
        /// Restituisce il view model
        /// </summary>
        /// <returns></returns>
        private InitialDischargesViewModel GetViewModel() => (InitialDischargesViewModel)this.DataContext;

        #endregion



        #region Event Handlers

        /// <summary>
        /// Imposta il doppio click del mouse sui items della griglia, al fine di aprire la modifica richiesta
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Grid_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The DataContext must already be an InitialDischargesViewModel here, or the cast
            // fails. The CanExecute check keeps a double-click from opening the editor when
            // editing is not allowed. The handler is attached to the whole grid, so any
            // double-click on it arrives here.
            if (this.GetViewModel().EditCommand.CanExecute(null))
            {
                // Both calls pass null, so the command acts on the state the view model already
                // holds.
                this.GetViewModel().EditCommand.Execute(null);
            }
        }

        #endregion
    }
}
