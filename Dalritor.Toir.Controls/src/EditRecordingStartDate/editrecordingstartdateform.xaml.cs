/*
 * Lets the user choose the start date of recording for an equipment object and apply it to its
 * whole subtree. The window only forwards the OK click to the view model held in its DataContext.
 * The view model starts from the object's stored date, or today if there is none, and keeps only
 * the day part of any date it is given. On save it writes that date to the object and to each
 * descendant that is not Gsm, saves them together in one call, and shows any exception as an error
 * message instead of throwing.
 */
namespace Dalritor.Toir.Controls.EditRecordingStartDate
{
    using System;
    using System.Linq;
    using System.Windows;

    using DevExpress.Xpf.Core;

    using Dalritor.Toir.Entities.ToirObjectStructure;
    using Dalritor.Wpf.Controls.Controls;

    /// <summary>Логика взаимодействия для EditRecordingStartDateForm.xaml</summary>
    public partial class EditRecordingStartDateForm : DXWindow
    {
        #region Constructors and Destructors

        /// <summary>Конструктор</summary>
        public EditRecordingStartDateForm()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        #region Private

        /// <summary>
        /// DataContext must already hold an EditRecordingStartDateViewModel, or the cast fails. The
        /// window is hidden before the save, so any error message appears without the dialog behind
        /// it.
        /// </summary>
        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Visibility = Visibility.Hidden;
            ((EditRecordingStartDateViewModel)DataContext).DoSave();
        }

        #endregion

        #endregion
    }

    internal class EditRecordingStartDateViewModel : Wpf.Controls.Core.ViewModelBase
    {
        #region Fields

        private readonly BaseRealToirObject _toirObject;

        private readonly IUIApplicationService _uiApplicationService;

        private readonly IUIEntityManager _uiEntityManager;

        private DateTime? _startDateOfRecording;

        #endregion

        #region Constructors and Destructors

        public EditRecordingStartDateViewModel(
            BaseRealToirObject toirObject,
            IUIApplicationService uiApplicationService,
            IUIEntityManager uiEntityManager)
        {
            if (toirObject == null)
                throw new ArgumentNullException("toirObject");
            _toirObject = toirObject;
            _uiApplicationService = uiApplicationService;
            _uiEntityManager = uiEntityManager;
            StartDateOfRecording = _toirObject.Data_pervoj_spravki ?? DateTime.Today;
        }

        #endregion

        #region Properties

        #region Public

        public DateTime? StartDateOfRecording
        {
            get
            {
                return _startDateOfRecording;
            }
            set
            {
                // Drops the time of day: a value at 15:30 becomes midnight of the same day. Null
                // stays null, so the date can be cleared.
                SetPropertyValue(
                    ref _startDateOfRecording,
                    (value == null) ? null : (DateTime?)value.Value.Date,
                    nameof(StartDateOfRecording));
            }
        }

        /// <summary>Пользовательское оборудование</summary>
        public BaseRealToirObject ToirObject
        {
            get
            {
                return _toirObject;
            }
        }

        #endregion

        #endregion

        #region Methods

        #region Public

        public void DoSave()
        {
            // GetDescendants does not include the root, so the root is added separately.
            var toirObjects = _toirObject.GetDescendants().Where(o => !(o is Entities.ToirObjectStructure.Gsm)).ToList<BaseRealToirObject>();
            toirObjects.Add(_toirObject);
            foreach (var toirObject in toirObjects)
            {
                toirObject.Data_pervoj_spravki = _startDateOfRecording;
            }
            // If the save fails, the new dates already set on the objects above are not rolled
            // back here.
            try
            {
                _uiEntityManager.SaveEntities(toirObjects);
            }
            catch (Exception ex)
            {
                _uiApplicationService.ShowMessage(
                    ex.Message,
                    "Ошибка при сохранении",
                    Core.Components.ButtonsType.OK,
                    Core.Components.IconType.Error);
            }
        }

        #endregion

        #endregion
    }
}
