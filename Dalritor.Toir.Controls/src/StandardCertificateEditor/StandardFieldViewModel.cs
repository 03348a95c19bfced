using System;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Toir.Controls.StandardCertificateEditor
{
    /// <summary>
    /// Поле типовой справки: наименование, счётчик, место в составе, вид значения и формула.
    /// Значения пишутся прямо в сущность поля, которая сохраняется вместе с типовой справкой.
    /// </summary>
    internal class StandardFieldViewModel : ViewModelBase
    {
        private readonly StandardCertificateEditorViewModel _owner;
        private CounterClassViewModel _counterClass;
        private PathViewModel _path;

        public StandardFieldViewModel(PoleTipovojSpravki entity, StandardCertificateEditorViewModel owner, CounterClassViewModel counterClass, PathViewModel path)
        {
            Entity = entity ?? throw new ArgumentNullException(nameof(entity));
            _owner = owner;
            _counterClass = counterClass;
            _path = path;
        }

        public PoleTipovojSpravki Entity { get; }

        public string Name
        {
            get => Entity.Name;
            set => Change(() => Entity.Name = value, nameof(Name));
        }

        public string Formula
        {
            get => Entity.Formula;
            set => Change(() => Entity.Formula = value, nameof(Formula));
        }

        /// <summary>
        /// Kind of the value: "Инкремент", "Наработка ППР" or "Наработка СНЭ".
        /// </summary>
        public string FieldType
        {
            get => Entity.Zadaem_znachenie;
            set => Change(() => Entity.Zadaem_znachenie = value, nameof(FieldType));
        }

        public bool UsedInCertificateDelivery
        {
            get => Entity.UsedInCertificateDelivery;
            set => Change(() => Entity.Uchastvuet_v_raznose_narabotok = value, nameof(UsedInCertificateDelivery));
        }

        public bool UsedInDataEditing
        {
            get => Entity.UsedInDataEditing;
            set => Change(() => Entity.Uchastvuet_pri_vvode_dannih = value, nameof(UsedInDataEditing));
        }

        public CounterClassViewModel CounterClass
        {
            get => _counterClass;
            set
            {
                _counterClass = value;
                Change(() => Entity.Spravochnik_schetchikov = value?.Entity, nameof(CounterClass));
            }
        }

        /// <summary>
        /// Place in the structure whose working time the field gives; null is the airframe.
        /// </summary>
        public PathViewModel Path
        {
            get => _path;
            set
            {
                _path = value;
                Change(() => Entity.Putj = value?.Placement, nameof(Path));
            }
        }

        private void Change(Action change, string propertyName)
        {
            change();
            OnPropertyChanged(propertyName);
            _owner?.OnFieldsChanged();
        }
    }
}
