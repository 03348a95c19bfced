/*
 * Builds the rows of a resource history view, either for a standard item along one of its
 * inherited paths or for a real item. Each constructor sets only one of the two item fields, so
 * UpdateResourceRecords can call both fill methods and only the matching one acts. For a standard
 * item, the available paths come from its inherited resources, and choosing a path through
 * SelectedPath or SetCurrentPath refills ResourceRecords. For a real item there are no paths, and
 * the records are filled when the object is built or when UpdateResourceRecords is called.
 */
namespace Dalritor.Toir.Controls.ViewResourceHistory
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Core.Common;
    using Core.DataStruct;
    using Entities.ToirObjectStructure;
    using Interfaces.Entity;
    using JetBrains.Annotations;
    using Wpf.Controls.Core;

    internal class ViewResourceHistoryViewModel : ViewModelBase
    {
        // Описание изделия, для которого показывается история ресурса
        [CanBeNull]
        private readonly BaseStandardToirObject _standardDetail;
        // Описание изделия, для которого показывается история ресурса
        [CanBeNull]
        private readonly BaseRealToirObject _detail;
        private readonly ObservableCollection<ResourceViewModel> _resourceRecords = new ObservableCollection<ResourceViewModel>();
        private readonly ObservableCollection<PathViewModel> _paths = new ObservableCollection<PathViewModel>();
        [CanBeNull]
        private PathViewModel _selectedPath;

        public ViewResourceHistoryViewModel(BaseStandardToirObject standardDetail, IEnumerable<BaseStandardToirObject> path, IEntityManager entityManager)
        {
            EntityManager = entityManager;
            if (standardDetail == null) throw new ArgumentNullException("standardDetail");
            _standardDetail = standardDetail;

            // path must not be null. Its UIDs are matched against each inherited path.
            var pathArr = path.ToArray();
            var uidsPath = pathArr.Select(toirObject => toirObject.UID).ToArray();

            foreach (var resourcesWithPath in standardDetail.GetResourcesInherited(true).ToArray())
                _paths.Add(new PathViewModel(resourcesWithPath));

            // Picks the first path whose UID sequence equals the given one, element by element and
            // in order. Failing that, it takes the first path, or null when the item has no
            // inherited resources.
            _selectedPath = _paths.FirstOrDefault(r => r.ResourcesWithPath.Path.Select(dtl => dtl.Uid).SequenceEqual(uidsPath)) 
                ?? _paths.FirstOrDefault();

            UpdateResourceRecords();
        }

        public ViewResourceHistoryViewModel([NotNull] BaseRealToirObject detail, [NotNull] IEntityManager entityManager)
        {
            EntityManager = entityManager;
            if (detail == null) throw new ArgumentNullException("detail");
            _detail = detail;
            UpdateResourceRecords();
        }

        public IEntityManager EntityManager { get; }

        public void UpdateResourceRecords()
        {
            // Only one of these acts, depending on which constructor ran; both return at once when
            // their item field is null.
            UpdateResourceRecordsOfReal();
            UpdateResourceRecordsOfStandard();
        }

        private void UpdateResourceRecordsOfReal()
        {
            if (_detail == null)
                return;

            ResourceRecords.Clear();

            var realResourcesOfDetail = _detail.GetAllResources().ToArray();
            
            // Resources are grouped by counter class, giving one record per class; every record
            // also receives all of the item's resources.
            foreach (var group in realResourcesOfDetail.GroupBy(resource => resource.CounterClass))
                ResourceRecords.Add(new ResourceViewModel(group, realResourcesOfDetail));
        }
        private void UpdateResourceRecordsOfStandard()
        {
            if (_standardDetail == null)
                return;

            // The list is cleared before the null check, so with no selected path the records end
            // up empty.
            ResourceRecords.Clear();
            // По умолчанию _selectedPath может быть null. Заполнение записей разрешается только если _selectedPath != null
            if (_selectedPath == null)
                return;
            
            // Tuple compares its items by value, so resources that share counter class, standard
            // detail and document id fall into one group, and Distinct then drops repeats inside
            // that group.
            var groups = _selectedPath.ResourcesWithPath.Resources
                .GroupBy(r => new Tuple<ICounterClass, IStandardDetail, IUniqueIdentifier>(r.Resource.CounterClass, r.Resource.StandardDetail, r.Resource.DocumentId));

            // получение всех ресурсов по всем наследованным путям
            var standardDetailAllResources = _standardDetail
                .GetResourcesInherited(true)
                .SelectMany(inheritancePath => inheritancePath.Resources)
                .Select(res => res.Resource)
                .ToArray();

            // Every record also gets the resources of all inherited paths, not only the selected
            // one, and the records are added in CounterPoryadok order.
            var resources = groups.Select(g => new ResourceViewModel(g.Select(i => i.Resource).Distinct(), standardDetailAllResources));
            var sortedByCounterPoryadok = resources.OrderBy(i => i.CounterPoryadok);
            foreach (var record in sortedByCounterPoryadok)
                ResourceRecords.Add(record);
        }

        public ObservableCollection<ResourceViewModel> ResourceRecords
        {
            get { return _resourceRecords; }
        }

        public IEnumerable<PathViewModel> Paths
        {
            get { return _paths; }
        }

        public PathViewModel SelectedPath
        {
            get
            {
                return _selectedPath;
            }
            set
            {
                if (_selectedPath == value)
                    return;
                // Re-selecting the current path does nothing. Otherwise the records are refilled
                // before the change notification is raised, so listeners see the new rows.
                _selectedPath = value;
                UpdateResourceRecords();
                OnPropertyChanged("SelectedPath");
            }
        }

        public void SetCurrentPath(IEnumerable<IStandardDetail> path)
        {
            if (path == null) return;
            // The path is materialised so that it can be enumerated once for each candidate path.
            path = path.ToArray();
            foreach (var pathViewModel in Paths)
            {
                // Unlike the constructor, which compares UIDs, this compares the path entries with
                // their own default equality. When no path matches, the selection stays as it was.
                if (pathViewModel.ResourcesWithPath.Path.SequenceEqual(path))
                {
                    if (SelectedPath == pathViewModel)
                        break;
                    SelectedPath = pathViewModel;
                    return;
                }
            }
        }
    }
}
