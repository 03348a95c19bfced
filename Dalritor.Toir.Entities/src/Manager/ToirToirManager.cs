/*
 * Implements IToirManager on top of an entity manager. It creates a standard work certificate
 * field from interface-typed arguments, converts each argument to the concrete entity the field
 * stores, and records the field type as a fixed Russian label.
 */
using System;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.Logic.Specificator;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Toir.Interfaces.Manager;

namespace Dalritor.Toir.Entities.Manager
{
    public class ToirToirManager : IToirManager
    {
        private readonly IEntityManager _entityManager;

        public ToirToirManager(IEntityManager entityManager)
        {
            _entityManager = entityManager;
        }

        /// <summary>
        /// Creates a new certificate field entity and fills it from the arguments. Only the
        /// Increment, TotalSne and TotalPpr field types are accepted.
        /// </summary>
        public IStandardWorkCertificateField CreateStandardCertificateField(
            IStandardWorkCertificate certificate,
            ICounterClass counterClass,
            WorkCertificateFieldType fieldType,
            IStandardPlacement path,
            string formula,
            bool usedInCertificateDelivery)
        {
            var result = _entityManager.CreateEntity<PoleTipovojSpravki>();
            // GetEntityFrom is called with the entity manager to get the concrete entity class the
            // property requires from each interface argument.
            result.Tipovaya_spravka = ToirEntityHelper.GetEntityFrom<SpravkaTipovaya>(certificate, _entityManager);
            result.Spravochnik_schetchikov = ToirEntityHelper.GetEntityFrom<SpravochnikVidovSchetchikov>(counterClass, _entityManager);
            result.Uchastvuet_v_raznose_narabotok = usedInCertificateDelivery;
            result.Putj = ToirEntityHelper.GetEntityFrom<IncludedInToirObjectStructure>(path, _entityManager);
            result.Formula = formula;
            // Each accepted type maps to the exact label stored in Zadaem_znachenie.
            // TotalGuarantee and any other value throw ArgumentOutOfRangeException after the
            // entity has already been created.
            switch (fieldType)
            {
                case WorkCertificateFieldType.Increment:
                    result.Zadaem_znachenie = "Инкремент";
                    break;
                case WorkCertificateFieldType.TotalSne:
                    result.Zadaem_znachenie = "Наработка СНЭ";
                    break;
                case WorkCertificateFieldType.TotalPpr:
                    result.Zadaem_znachenie = "Наработка ППР";
                    break;
                case WorkCertificateFieldType.TotalGuarantee:
                    throw new ArgumentOutOfRangeException(nameof(fieldType));
                default:
                    throw new ArgumentOutOfRangeException(nameof(fieldType));
            }
            return result;
        }
    }
}
