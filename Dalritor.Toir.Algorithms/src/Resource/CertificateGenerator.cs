using System.Collections.Generic;
using System.Linq;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Toir.Interfaces.Manager;

namespace Dalritor.Toir.Algorithms.Resource
{
    public class CertificateGenerator
    {
        /// <summary>
        /// Adds the fields for one set of counters. A null placement means the counters belong to
        /// the root assembly. Counters without a class and calendar counters add no field.
        /// </summary>
        private static void AddCounters(IToirManager toirManager, IStandardWorkCertificate certificate,
            IStandardPlacement standardDetailPlacement,
            List<IStandardWorkCertificateField> fields, IEnumerable<ICounter> counters)
        {
            foreach (var counter in counters)
            {
                if (counter.CounterClass == null || counter.CounterClass.IsCalendar)
                {
                    continue;
                }

                switch (counter.CounterClass.CounterType)
                {
                    // An increment counter always adds one increment field.
                    case CounterType.Increment:
                        var incrementField = toirManager.CreateStandardCertificateField(certificate, counter.CounterClass,
                            WorkCertificateFieldType.Increment, standardDetailPlacement,
                            null,
                            true);
                        fields.Add(incrementField);
                        break;

                    // A total counter adds up to two fields, total SNE and total PPR, each only when
                    // its flag is set. With neither flag set it adds nothing, and counter types
                    // not listed here add nothing either.
                    case CounterType.Total:
                        if (counter.CountSne)
                        {
                            var totalSneField = toirManager.CreateStandardCertificateField(certificate, counter.CounterClass,
                                WorkCertificateFieldType.TotalSne, standardDetailPlacement,
                                null, true);
                            fields.Add(totalSneField);
                        }

                        if (counter.CountPpr)
                        {
                            var totalPprField = toirManager.CreateStandardCertificateField(certificate, counter.CounterClass,
                                WorkCertificateFieldType.TotalPpr, standardDetailPlacement,
                                null,
                                true);
                            fields.Add(totalPprField);
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// The root's fields come first with no placement, then each sub-detail's fields in the
        /// order GetAllSubDetails yields them. Only counters marked Individual produce fields.
        /// </summary>
        public static IEnumerable<IStandardWorkCertificateField> GenerateFieldsFromStructure(IToirManager toirManager, 
            IStandardWorkCertificate certificate, IStandardDetailWithMethods root)
        {
            var fields = new List<IStandardWorkCertificateField>();

            var allDetails = root.GetAllSubDetails().ToArray();

            var rootCounters =
                root.GetCounters(false).Where(c => c.Inheritance == CounterInheritance.Individual);
            AddCounters(toirManager, certificate, null, fields, rootCounters);

            //Тут мы обходим все обьекты, которые входят в заданный агрегат
            foreach (var d in allDetails)
            {
                var counters =
                    d.StandardDetail.GetCounters(false).Where(c => c.Inheritance == CounterInheritance.Individual);
                AddCounters(toirManager, certificate, d.StandardPlacement, fields, counters);
            }

            return fields;
        }
    }
}
