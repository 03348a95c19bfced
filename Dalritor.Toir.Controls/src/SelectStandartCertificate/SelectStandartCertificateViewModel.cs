/*
 * Lets a user pick an aircraft and then a standard certificate. The aircraft list holds every
 * aircraft from the entity manager, or only the aircraft passed in. Each assignment of
 * SelectedAircraft rebuilds the certificate list: the controller supplies the certificates for the
 * chosen aircraft, and with no aircraft all certificates are loaded. HasResult is derived and is
 * true only when both an aircraft and a certificate are selected.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Toir.Entities.Controllers.SelectStandartCertificate;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.Data;

namespace Dalritor.Toir.Controls.SelectStandartCertificate
{
    /// <summary>
    /// модель представления для контрола для выбора типовой справки
    /// </summary>
    internal class SelectStandartCertificateViewModel : ViewModelBase
    {
        private readonly IEntityManager _entityManager;
        private readonly ISelectStandartCertificateController _selectStandartCertificateController;

        private StandartCertificateViewModel _selectedItem;

        private ItemViewModel<Aircraft> _selectedAircraft;

        /// <summary>модель представления для контрола для выбора типовой справки</summary>
        public SelectStandartCertificateViewModel(IEntityManager entityManager, ISelectStandartCertificateController selectStandartCertificateController)
        {
            _entityManager = entityManager;
            _selectStandartCertificateController = selectStandartCertificateController;
            // Initialize has to run first, because ReloadItemsSource clears ItemsSource, which
            // Initialize creates. No aircraft is selected yet, so the reload loads all
            // certificates.
            Initialize(null);
            ReloadItemsSource();
        }

        /// <summary>модель представления для контрола для выбора типовой справки</summary>
        public SelectStandartCertificateViewModel(Aircraft aircraft, IEntityManager entityManager, ISelectStandartCertificateController selectStandartCertificateController)
        {
            _entityManager = entityManager;
            _selectStandartCertificateController = selectStandartCertificateController;
            Initialize(aircraft);
            // Assigning SelectedAircraft triggers the reload itself, so this constructor makes no
            // separate ReloadItemsSource call. The lookup searches the list that Initialize just
            // built.
            SelectedAircraft = AircraftSource.FirstOrDefault(vm => vm.Item == aircraft);
        }

        /// <summary>
        /// Загружаемые объекты
        /// </summary>
        public ObservableCollection<StandartCertificateViewModel> ItemsSource { get; set; }

        /// <summary>
        /// Выбранная типовая справка
        /// </summary>
        public StandartCertificateViewModel SelectedItem
        {
            get { return _selectedItem; }
            // HasResult is raised together with SelectedItem, so the derived flag stays current
            // when only the certificate changes.
            set { SetPropertyValue(ref _selectedItem, value, "SelectedItem", "HasResult"); }
        }

        /// <summary>
        /// Загружаемые объекты
        /// </summary>
        public ObservableCollection<ItemViewModel<Aircraft>> AircraftSource { get; set; }

        /// <summary>
        /// Выбранный объект ЛА
        /// </summary>
        public ItemViewModel<Aircraft> SelectedAircraft
        {
            get { return _selectedAircraft; }
            set
            {
                // HasResult is raised together with SelectedAircraft because it is computed from
                // SelectedAircraft and has no backing field.
                SetPropertyValue(ref _selectedAircraft, value, "SelectedAircraft", "HasResult");
                // The reload runs after the field is set, so it reads the new aircraft. It runs on
                // every assignment, and a null value loads all certificates.
                ReloadItemsSource();
            }
        }

        /// <summary>
        /// Контрол содержит значение
        /// </summary>
        public bool HasResult
        {
            get { return SelectedAircraft != null && SelectedItem != null; }
        }

        public string Title { get; set; }

        /// <summary>
        /// Возможность выбора объекта ЛА
        /// </summary>
        public bool SelectAircraftIsEnable { get; set; }

        /// <summary>
        /// Инициализация контрола
        /// </summary>
        private void Initialize(Aircraft aircraft)
        {
            // ItemsSource starts empty here and is filled only by ReloadItemsSource.
            ItemsSource = new ObservableCollection<StandartCertificateViewModel>();
            if (aircraft == null)
            {
                var aircrafts = _entityManager.GetEntities<Aircraft>(null);
                AircraftSource = new ObservableCollection<ItemViewModel<Aircraft>>(aircrafts.Select(a => new ItemViewModel<Aircraft>(a)));
            }
            else
            {
                // When an aircraft is given, the list holds only that aircraft, so the choice is
                // fixed to it.
                AircraftSource = new ObservableCollection<ItemViewModel<Aircraft>>(new List<ItemViewModel<Aircraft>>
                {
                    new ItemViewModel<Aircraft>(aircraft)
                });
            }

        }

        private void ReloadItemsSource()
        {
            // Clearing and refilling keeps the same collection instance. ItemsSource raises no
            // change notification of its own, so bindings see the new rows only through this
            // collection's events.
            ItemsSource.Clear();
            IEnumerable<SpravkaTipovaya> standartCertificates;
            // A selected wrapper whose Item is null is handled like no selection and gives all
            // certificates.
            if (SelectedAircraft != null && SelectedAircraft.Item != null)
            {
                standartCertificates = _selectStandartCertificateController.GetStandardCertificatesForVs(SelectedAircraft.Item, new[]{"Data", "Forma_redaktirovaniya"});
            }
            else
            {
                var sCertificates = _entityManager.GetEntities<SpravkaTipovaya>(null);
                standartCertificates = sCertificates;
            }

            foreach (var certificat in standartCertificates)
            {
                // A null certificate in the result would throw from the wrapper's constructor.
                ItemsSource.Add(new StandartCertificateViewModel(certificat));
            }
        }
    }
}
