/*
 * Holds one counter's readings as a row of the initial-discharge editor. It keeps editable copies
 * of the initial and actual Sne and Ppr totals, both for the current object and for each ancestor,
 * in IValue fields and dictionaries separate from the DannieRuchnie entities. Ancestor-scoped
 * properties read and write those dictionaries under the owner's SelectedAncestor, so
 * Owner_PropertyChanged must be attached to the owner's PropertyChanged for bindings to refresh.
 * Editing an initial value or an ancestor value recomputes the actual value as actual ancestor
 * minus initial ancestor plus initial, clamped at zero. FlushChangesAndGetEntitiesToSave copies
 * the edited values into the entities and returns the entities to be saved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Dalritor.Toir.Controls.ValueEditors;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Toir.Interfaces.Helpers;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Toir.Controls.InitialDischargeEditor
{
    public class InitialDischargeViewModel : ViewModelBase
    {
        #region Поля окна ввода первоначального съема показаний

        /// <summary>
        /// Supplies SelectedAncestor and IsCalculationMode; every ancestor-scoped member reads them
        /// on each access instead of caching them.
        /// </summary>
        private readonly InitialDischargeEditorViewModel _owner;

        private readonly Schetchik _counter;
        /// <summary>
        /// Membership here decides whether ancestor values are shown, whether the actual values are
        /// recalculated and read-only, and which ancestors are written back on save.
        /// </summary>
        private readonly HashSet<BaseRealToirObject> _ancestorsWithThatCounter;

        /// <summary>
        /// Первоначальный съем показаний счетчика
        /// </summary>
        private readonly DannieRuchnie _initialDischarge;

        /// <summary>
        /// Перевычислернный съем показаний для того, чтобы вычесть данные первоначального съема
        /// таким образом получается фактический съем показаний
        /// </summary>
        private readonly DannieRuchnie _actualDischarge;

        /// <summary>
        /// Первоначальный съем показаний счетчика для каждого родителя 
        /// </summary>
        private readonly Dictionary<BaseRealToirObject, DannieRuchnie> _initialAncestorsDischarges;

        /// <summary>
        /// Перевычислернный съем показаний для того, чтобы вычесть данные первоначального съема
        /// таким образом получается фактический съем показаний для каждого родителя
        /// </summary>
        private readonly Dictionary<BaseRealToirObject, DannieRuchnie> _actualAncestorsDischarges;

        /// <summary>
        /// Data type of the counter's unit, set once in the constructor.
        /// </summary>
        private readonly string _dischargeMeasure;

        /// <summary>
        /// Edited values; the Does…HaveChanges properties compare these with the entity totals
        /// until the flush copies them back.
        /// </summary>
        private IValue _initialSneDischargeValue;
        private IValue _initialPprDischargeValue;

        private IValue _actualSneDischargeValue;
        private IValue _actualPprDischargeValue;

        /// <summary>
        /// Per-ancestor edited values keyed like the entity dictionaries; an entry is null when the
        /// entity for that ancestor is null.
        /// </summary>
        private readonly Dictionary<BaseRealToirObject, IValue> _initialAncestorsSneDischargeValues;
        private readonly Dictionary<BaseRealToirObject, IValue> _initialAncestorsPprDischargeValues;

        private readonly Dictionary<BaseRealToirObject, IValue> _actualAncestorsSneDischargeValues;
        private readonly Dictionary<BaseRealToirObject, IValue> _actualAncestorsPprDischargeValues;

        /// <summary>
        /// Both ancestor dictionaries are enumerated right away, so they must not be null.
        /// </summary>
        public InitialDischargeViewModel(
            InitialDischargeEditorViewModel owner,
            Schetchik counter,
            HashSet<BaseRealToirObject> ancestorsWithThatCounter,
            DannieRuchnie initialDischarge,
            Dictionary<BaseRealToirObject, DannieRuchnie> initialAncestorsDischarges,
            DannieRuchnie actualDischarge,
            Dictionary<BaseRealToirObject, DannieRuchnie> actualAncestorsDischarges)
        {
            _owner = owner;

            _counter = counter;
            _ancestorsWithThatCounter = ancestorsWithThatCounter;

            // When initialDischarge is null, the initial fields stay null. The change indicators
            // then compare with null; the save writes to the entity only in calculation mode.
            if (initialDischarge != null)
            {
                _initialDischarge = initialDischarge;
                _initialSneDischargeValue = initialDischarge.TotalSne;
                _initialPprDischargeValue = initialDischarge.TotalPpr;
            }

            _initialAncestorsDischarges = initialAncestorsDischarges;
            // ToDictionary builds new dictionaries holding the current totals, so later edits
            // replace entries here and leave the entities untouched until the flush.
            _initialAncestorsSneDischargeValues =
                initialAncestorsDischarges
                .ToDictionary(p => p.Key, p => p.Value?.TotalSne);
            _initialAncestorsPprDischargeValues =
                initialAncestorsDischarges
                .ToDictionary(p => p.Key, p => p.Value?.TotalPpr);


            _actualAncestorsDischarges = actualAncestorsDischarges;
            _actualAncestorsSneDischargeValues =
                actualAncestorsDischarges
                .ToDictionary(p => p.Key, p => p.Value?.TotalSne);
            _actualAncestorsPprDischargeValues =
                actualAncestorsDischarges
                .ToDictionary(p => p.Key, p => p.Value?.TotalPpr);


            // actualDischarge is dereferenced directly, so unlike initialDischarge it must not be
            // null.
            _actualDischarge = actualDischarge;
            _actualSneDischargeValue = actualDischarge.TotalSne;
            _actualPprDischargeValue = actualDischarge.TotalPpr;
            

            // A new actual entity gets its values derived from the ancestor readings at once; an
            // existing one keeps its stored totals until something is edited.
            if (this._actualDischarge.IsNew)
            {
                RecalculateActualSneDischarge();
                RecalculateActualPprDischarge();
            }

            // SetPropertyValue assigns the readonly field through ref, which is allowed only
            // inside the constructor.
            SetPropertyValue(ref _dischargeMeasure, this._counter.Spravochnik_schetchikov.Edinica_izmereniya.Tip_dannih,
                nameof(DischargeMeasure));
        }

        #endregion

        #region Свойства окна ввода первоначального съема показаний

        #region Общие свойства

        public string CounterName => this._counter.Name;

        public string DischargeMeasure => _dischargeMeasure;

        /// <summary>
        /// Возвращает true, если выбранный родитель имеет этот счетчик
        /// и в данный момент производится расчет значений показаний
        /// </summary>
        public bool AreActualDischargesReadonly
            => DoesAncestorHaveThatCounter && _owner.IsCalculationMode;

        /// <summary>
        /// Re-evaluated on every access against the owner's current SelectedAncestor; a null or
        /// absent ancestor gives false.
        /// </summary>
        public bool DoesAncestorHaveThatCounter
            => _ancestorsWithThatCounter.Contains(_owner.SelectedAncestor);
        #endregion

        #region Поля для введения вручную первоначального съема показаний

        #region Первоначальный съем для родителя

        /// <summary>
        /// Этот метод будет работать нормально только в том случае,
        /// если выбранный родитель действительно не null и имеет нужный счетчик
        /// </summary>
        public IValue InitialAncestorSneDischarge
        {
            get
            {
                // Returning null when the ancestor lacks the counter keeps the dictionary from
                // being indexed with an absent key.
                if (!DoesAncestorHaveThatCounter)
                {
                    return null;
                }

                return _initialAncestorsSneDischargeValues[_owner.SelectedAncestor];
            }
            set
            {
                // The setter does not check DoesAncestorHaveThatCounter, so it needs the selected
                // ancestor to be a key; an absent key throws KeyNotFoundException.
                if (ValueHelper.Equals(_initialAncestorsSneDischargeValues[_owner.SelectedAncestor], value))
                {
                    return;
                }
                _initialAncestorsSneDischargeValues[_owner.SelectedAncestor] = value;
                // The change indicator reads the same entry, so it is refreshed together with the
                // value.
                OnPropertyChanged("InitialAncestorSneDischarge");
                OnPropertyChanged("DoesInitialAncestorSneDischargeHaveChanges");
                // The actual Sne value is derived from this entry, so it is recomputed after each
                // change.
                RecalculateActualSneDischarge();
            }
        }

        /// <summary>
        /// &amp;&amp; short-circuits, so both dictionaries are indexed only for an ancestor that
        /// has the counter; that ancestor's entity must also be non-null.
        /// </summary>
        public bool DoesInitialAncestorSneDischargeHaveChanges =>
            DoesAncestorHaveThatCounter &&
            !CheckEqualityForBusinessLogic(
                _initialAncestorsSneDischargeValues[_owner.SelectedAncestor],
                _initialAncestorsDischarges[_owner.SelectedAncestor].TotalSne);

        public IValue InitialAncestorPprDischarge
        {
            get
            {
                if (!DoesAncestorHaveThatCounter)
                {
                    return null;
                }

                return _initialAncestorsPprDischargeValues[_owner.SelectedAncestor];
            }
            set
            {
                if (ValueHelper.Equals(_initialAncestorsPprDischargeValues[_owner.SelectedAncestor], value))
                {
                    return;
                }
                _initialAncestorsPprDischargeValues[_owner.SelectedAncestor] = value;
                OnPropertyChanged("InitialAncestorPprDischarge");
                OnPropertyChanged("DoesInitialAncestorPprDischargeHaveChanges");
                RecalculateActualPprDischarge();
            }
        }

        public bool DoesInitialAncestorPprDischargeHaveChanges =>
            DoesAncestorHaveThatCounter &&
            !CheckEqualityForBusinessLogic(
                _initialAncestorsPprDischargeValues[_owner.SelectedAncestor],
                _initialAncestorsDischarges[_owner.SelectedAncestor].TotalPpr);

        #endregion

        #region Первоначальный съем для текущего объекта

        public IValue InitialSneDischarge
        {
            get { return _initialSneDischargeValue; }
            set
            {
                // SetPropertyValue returns true only when the value changed, raising both property
                // names; only then does recalculation run.
                if (SetPropertyValue(ref _initialSneDischargeValue, value,
                    nameof(InitialSneDischarge), nameof(DoesInitialSneDischargeHaveChanges)))
                {
                    RecalculateActualSneDischarge();
                }
            }
        }

        /// <summary>
        /// With no initial entity the comparison is against null, so any non-zero entry counts as a
        /// change.
        /// </summary>
        public bool DoesInitialSneDischargeHaveChanges
            => !CheckEqualityForBusinessLogic(_initialSneDischargeValue, _initialDischarge?.TotalSne);

        public IValue InitialPprDischarge
        {
            get { return _initialPprDischargeValue; }
            set
            {
                if (SetPropertyValue(ref _initialPprDischargeValue, value,
                    nameof(InitialPprDischarge), nameof(DoesInitialPprDischargeHaveChanges)))
                {
                    RecalculateActualPprDischarge();
                }
            }
        }

        public bool DoesInitialPprDischargeHaveChanges
            => !CheckEqualityForBusinessLogic(_initialPprDischargeValue, _initialDischarge?.TotalPpr);

        #endregion

        #endregion

        #region Поля для введения вручную фактического съема показаний

        #region Фактический съем родителя

        /// <summary>
        /// Этот метод будет работать нормально только в том случае,
        /// если выбранный родитель действительно не null и имеет нужный счетчик
        /// </summary>
        public IValue ActualAncestorSneDischarge
        {
            get
            {
                if (!DoesAncestorHaveThatCounter)
                {
                    return null;
                }

                return _actualAncestorsSneDischargeValues[_owner.SelectedAncestor];
            }
            set
            {
                if (Equals(_actualAncestorsSneDischargeValues[_owner.SelectedAncestor], value))
                {
                    return;
                }
                _actualAncestorsSneDischargeValues[_owner.SelectedAncestor] = value;
                OnPropertyChanged("ActualAncestorSneDischarge");
                OnPropertyChanged("DoesActualAncestorSneDischargeHaveChanges");
                RecalculateActualSneDischarge();
            }
        }

        public bool DoesActualAncestorSneDischargeHaveChanges =>
            DoesAncestorHaveThatCounter &&
            !CheckEqualityForBusinessLogic(
                _actualAncestorsSneDischargeValues[_owner.SelectedAncestor],
                _actualAncestorsDischarges[_owner.SelectedAncestor].TotalSne);

        /// <summary>
        /// Read as null when the selected ancestor lacks the counter, so the cell shows empty
        /// instead of indexing an absent key.
        /// </summary>
        public IValue ActualAncestorPprDischarge
        {
            get
            {
                if (!DoesAncestorHaveThatCounter)
                {
                    return null;
                }

                return _actualAncestorsPprDischargeValues[_owner.SelectedAncestor];
            }
            set
            {
                if (ValueHelper.Equals(_actualAncestorsPprDischargeValues[_owner.SelectedAncestor], value))
                {
                    return;
                }
                _actualAncestorsPprDischargeValues[_owner.SelectedAncestor] = value;
                OnPropertyChanged("ActualAncestorPprDischarge");
                OnPropertyChanged("DoesActualAncestorPprDischargeHaveChanges");
                RecalculateActualPprDischarge();
            }
        }

        public bool DoesActualAncestorPprDischargeHaveChanges =>
            DoesAncestorHaveThatCounter &&
            !CheckEqualityForBusinessLogic(
                _actualAncestorsPprDischargeValues[_owner.SelectedAncestor],
                _actualAncestorsDischarges[_owner.SelectedAncestor].TotalPpr);

        #endregion

        #region Фактический съем для текущего объекта

        public IValue ActualSneDischarge
        {
            get { return _actualSneDischargeValue; }
            set
            {
                // In calculation mode, with an ancestor that has the counter, an entered value is
                // dropped without notification; only recalculation can then change the field.
                if (!AreActualDischargesReadonly)
                {
                    SetPropertyValue(ref _actualSneDischargeValue, value,
                        nameof(ActualSneDischarge), nameof(DoesActualSneDischargeHaveChanges));
                }
            }
        }

        /// <summary>
        /// Compared with the entity's stored total, so a recalculated value that differs from the
        /// saved one also shows as a change.
        /// </summary>
        public bool DoesActualSneDischargeHaveChanges
            => !CheckEqualityForBusinessLogic(_actualSneDischargeValue, _actualDischarge.TotalSne);

        /// <summary>
        /// Computes actual = (actual ancestor − initial ancestor) + initial for the selected
        /// ancestor. Example: 150 − 100 + 20 gives 70; with an initial ancestor of 200 the result
        /// is −30, which is replaced by zero. It writes the field directly and so bypasses the
        /// read-only check in the setter.
        /// </summary>
        private void RecalculateActualSneDischarge()
        {
            // With no counter on the selected ancestor there is nothing to derive from, and the
            // actual value keeps what it held.
            if (!DoesAncestorHaveThatCounter)
            {
                return;
            }
            var actualAncestorDischarge = _actualAncestorsSneDischargeValues[_owner.SelectedAncestor];
            var initialAncestorDischarge = _initialAncestorsSneDischargeValues[_owner.SelectedAncestor];

            var newActualDischarge = ValueHelper
                .Add(ValueHelper.Subtract(actualAncestorDischarge, initialAncestorDischarge), _initialSneDischargeValue);

            if (ValueHelper.IsNegative(newActualDischarge))
            {
                // The zero is taken from the result's own value type, so it matches the type of
                // the computed value.
                newActualDischarge = newActualDischarge.ValueType.Zero;
            }

            SetPropertyValue(ref _actualSneDischargeValue, newActualDischarge,
                        nameof(ActualSneDischarge), nameof(DoesActualSneDischargeHaveChanges));
        }

        public IValue ActualPprDischarge
        {
            get { return _actualPprDischargeValue; }
            set
            {
                if (!AreActualDischargesReadonly)
                {
                    SetPropertyValue(ref _actualPprDischargeValue, value,
                        nameof(ActualPprDischarge), nameof(DoesActualPprDischargeHaveChanges));
                }
            }
        }

        public bool DoesActualPprDischargeHaveChanges
            => !CheckEqualityForBusinessLogic(_actualPprDischargeValue, _actualDischarge.TotalPpr);

        /// <summary>
        /// Same computation as RecalculateActualSneDischarge, applied to the Ppr dictionaries and
        /// field.
        /// </summary>
        private void RecalculateActualPprDischarge()
        {
            if (!DoesAncestorHaveThatCounter)
            {
                return;
            }
            var actualAncestorDischarge = _actualAncestorsPprDischargeValues[_owner.SelectedAncestor];
            var initialAncestorDischarge = _initialAncestorsPprDischargeValues[_owner.SelectedAncestor];

            var newActualDischarge = ValueHelper
                .Add(ValueHelper.Subtract(actualAncestorDischarge, initialAncestorDischarge), _initialPprDischargeValue);

            if (ValueHelper.IsNegative(newActualDischarge))
            {
                newActualDischarge = newActualDischarge.ValueType.Zero;
            }

            SetPropertyValue(ref _actualPprDischargeValue, newActualDischarge,
                nameof(ActualPprDischarge), nameof(DoesActualPprDischargeHaveChanges));
        }

        #endregion

        #endregion

        #endregion

        #region Методы окна ввода первоначального съема показаний

        /// <summary>
        /// Ancestor-scoped getters read different dictionary entries after SelectedAncestor
        /// changes, and the read-only state depends on IsCalculationMode, so bindings are told to
        /// re-read them.
        /// </summary>
        public void Owner_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "SelectedAncestor":
                case "IsCalculationMode":
                    OnPropertyChanged("InitialAncestorSneDischarge");
                    OnPropertyChanged("InitialAncestorPprDischarge");
                    OnPropertyChanged("ActualAncestorSneDischarge");
                    OnPropertyChanged("ActualAncestorPprDischarge");
                    OnPropertyChanged("DoesAncestorHaveThatCounter");
                    OnPropertyChanged("AreActualDischargesReadonly");
                    OnPropertyChanged("AreActualDischargesReadonly");
                    break;
            }
        }

        /// <summary>
        /// The actual entity is always written back. The initial and ancestor entities are written
        /// back only in calculation mode, and ancestor entities only for ancestors that have this
        /// counter: the selected one, and any other whose readings were edited.
        /// </summary>
        public IEnumerable<DannieRuchnie> FlushChangesAndGetEntitiesToSave()
        {
            // Result order: the actual entity, then in calculation mode the initial entity, then
            // an initial and actual pair for each ancestor written back.
            List<DannieRuchnie> res = new List<DannieRuchnie>();

            // The actual values are copied into the entity on every call, whatever the mode.
            _actualDischarge.TotalSne = _actualSneDischargeValue;
            _actualDischarge.TotalPpr = _actualPprDischargeValue;
            res.Add(_actualDischarge);

            // Outside calculation mode, edited initial and ancestor values are not copied into the
            // entities and are not returned.
            if (!_owner.IsCalculationMode)
            {
                return res;
            }

            _initialDischarge.TotalSne = _initialSneDischargeValue;
            _initialDischarge.TotalPpr = _initialPprDischargeValue;
            res.Add(_initialDischarge);


            foreach (var ancestor in _ancestorsWithThatCounter)
            {
                // Ancestors other than the selected one are written back only when their readings
                // were edited, so edits made before switching the ancestor are kept.
                if (!Equals(ancestor, _owner.SelectedAncestor)
                    && CheckEqualityForBusinessLogic(_initialAncestorsSneDischargeValues[ancestor], _initialAncestorsDischarges[ancestor].TotalSne)
                    && CheckEqualityForBusinessLogic(_initialAncestorsPprDischargeValues[ancestor], _initialAncestorsDischarges[ancestor].TotalPpr)
                    && CheckEqualityForBusinessLogic(_actualAncestorsSneDischargeValues[ancestor], _actualAncestorsDischarges[ancestor].TotalSne)
                    && CheckEqualityForBusinessLogic(_actualAncestorsPprDischargeValues[ancestor], _actualAncestorsDischarges[ancestor].TotalPpr))
                {
                    continue;
                }

                // Indexing the entity dictionary assumes a non-null entry for the ancestor. A null
                // entry throws NullReferenceException here.
                _initialAncestorsDischarges[ancestor].TotalSne = _initialAncestorsSneDischargeValues[ancestor];
                _initialAncestorsDischarges[ancestor].TotalPpr = _initialAncestorsPprDischargeValues[ancestor];
                res.Add(_initialAncestorsDischarges[ancestor]);

                _actualAncestorsDischarges[ancestor].TotalSne = _actualAncestorsSneDischargeValues[ancestor];
                _actualAncestorsDischarges[ancestor].TotalPpr = _actualAncestorsPprDischargeValues[ancestor];
                res.Add(_actualAncestorsDischarges[ancestor]);
            }

            return res;
        }

        /// <summary>
        /// Treats zero and null as equal: each side that is zero is replaced by null before
        /// ValueHelper.Equals compares them. Example: an edited 0 against an entity total of null
        /// counts as unchanged, so it neither marks the row as changed nor forces an ancestor to be
        /// written back.
        /// </summary>
        private static bool CheckEqualityForBusinessLogic(IValue a, IValue b)
        {
            if (a != null && a.IsZero())
            {
                a = null;
            }

            if (b != null && b.IsZero())
            {
                b = null;
            }

            return ValueHelper.Equals(a,b);
        }

        #endregion
    }
}
