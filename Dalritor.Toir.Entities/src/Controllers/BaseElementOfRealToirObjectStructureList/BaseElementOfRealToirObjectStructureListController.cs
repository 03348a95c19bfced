/*
 * Builds the list rows shown for real structure elements, and the counter kinds those rows refer
 * to. GetModels makes one retrieve request that loads each element together with its parent, its
 * standard object's stock name, its class, and its linked actual-data records with their counters.
 * It then expands these into models, one per actual-data record or a single one when there is
 * none, using FillAikiModelWithourActualData for the fields every row shares. It orders the models
 * into groups. GetCountersSource takes the counter-class UIDs collected in those models and loads
 * the matching counter-kind entries.
 */
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.ModelEntityManager;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.Dictionary;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.Models.BaseElementOfRealToirObjectStructureList;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Toir.Interfaces.Helpers;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Toir.Algorithms.Value;
using ModelEntityManager = Dalritor.Core.DataStruct.ModelEntityManager;

namespace Dalritor.Toir.Entities.Controllers.BaseElementOfRealToirObjectStructureList
{
    public class BaseElementOfRealToirObjectStructureListController : IBaseElementOfRealToirObjectStructureListController
    {
        /// <summary>
        /// Passed to AddCatalogToLoad when the actual-data catalog is attached to the retrieve
        /// options.
        /// </summary>
        private readonly ISecurityService _securityService;

        /// <summary>
        /// Runs both retrievals: GetEntitiesEx for the structure elements and GetEntities for the
        /// counter kinds.
        /// </summary>
        private readonly IEntityManager _entityManager;

        /// <summary>
        /// Supplies the data model used to resolve entity types by name and to construct every
        /// RetrieveOptions here.
        /// </summary>
        private readonly IDataStructService _dataStructService;

        public BaseElementOfRealToirObjectStructureListController(ISecurityService securityService, IEntityManager entityManager, IDataStructService dataStructService)
        {
            _securityService = securityService;
            _entityManager = entityManager;
            _dataStructService = dataStructService;
        }

        /// <summary>
        /// Uses only the filter from the collection's settings; the collection itself is not read.
        /// The result can hold several models for one element, one for each of its actual-data
        /// records.
        /// </summary>
        public IEnumerable<BaseElementOfRealToirObjectStructureModel> GetModels(IEntitiesRepository<IEntity> aikiCollection)
        {
            EntityType aikiType = _dataStructService.GetModel().GetEntityType("Bazovij_element_sostava_objekta_TOiR");
            EntityType aikiToActualDataType = _dataStructService.GetModel().GetEntityType("Dannie_aktualjnie");

            EntityType counterType = _dataStructService.GetModel().GetEntityType(nameof(Schetchik));

            // LoadAllChildTypes makes the query also return derived element types, which the
            // grouping step later tells apart with type checks on Aiki.
            var options = new RetrieveOptions<BaseElementOfRealToirObjectStructure>(_dataStructService.GetModel()) { LoadAllChildTypes = true };
            var aikiDataProp = new RetrieveProperty(nameof(DannieAktualjnie.Realjnij_AiKI), aikiToActualDataType, options);
            // The returned options object is the key for this element's catalog entries in
            // EntityResult.Catalogs, so it must be kept until the results are read.
            RetrieveOptions customDataOptions = options.AddCatalogToLoad(aikiDataProp, _securityService);
            aikiDataProp.AddProperties(new[]
            {
                aikiToActualDataType.GetProperty(nameof(DannieAktualjnie.Narabotka_PPR)),
                aikiToActualDataType.GetProperty(nameof(DannieAktualjnie.Narabotka_SNE)),
                aikiToActualDataType.GetProperty(nameof(DannieAktualjnie.Ostatok_PPR)),
                aikiToActualDataType.GetProperty(nameof(DannieAktualjnie.Ostatok_SNE))
            });
            // Loads the counter of each actual-data record, then its counter kind and the nested
            // unit-of-measure data type, which the row loop reads through Counter.CounterClass.
            RetrieveProperty counterProp = aikiDataProp.AddPropertyToLoad(
                    new CombinedEntityPropertyInfo(aikiToActualDataType.GetProperty(nameof(DannieAktualjnie.Schetchik))),
                    null);
            counterProp.AddPropertyToLoad(new CombinedEntityPropertyInfo(counterType, nameof(Schetchik.Spravochnik_schetchikov)), true);
            counterProp.AddPropertyToLoad(new CombinedEntityPropertyInfo(counterType, $"{nameof(Schetchik.Spravochnik_schetchikov)}.{nameof(SpravochnikVidovSchetchikov.Edinica_izmereniya)}.{nameof(SpravochnikVidovSchetchikov.Edinica_izmereniya.Tip_dannih)}"), true);

            // Dotted paths that pull related fields in the same query: stock-name details through
            // the standard object, the parent's standard object and its name, and the class code.
            // FillAikiModelWithourActualData and the ClassCode assignments read these without
            // further loading.
            var stockNameNameProp = new CombinedEntityPropertyInfo(aikiType, $"{BaseRealToirObject.PropertyName.StandardToirObject}.{BaseStandardToirObjectStructure.PropertyName.StockName}");
            var stockNameNameStdProp = new CombinedEntityPropertyInfo(aikiType, $"{BaseRealToirObject.PropertyName.StandardToirObject}.{BaseStandardToirObjectStructure.PropertyName.StockName}.{nameof(BaseNameToirObject.Name)}");
            var stockNameOtchestvennoeProp = new CombinedEntityPropertyInfo(aikiType, $"{BaseRealToirObject.PropertyName.StandardToirObject}.{BaseStandardToirObjectStructure.PropertyName.StockName}.{nameof(BaseNameToirObject.Otechestvennoe)}");
            var stockNameNameRusProp = new CombinedEntityPropertyInfo(aikiType, $"{BaseRealToirObject.PropertyName.StandardToirObject}.{BaseStandardToirObjectStructure.PropertyName.StockName}.{nameof(BaseNameToirObject.Naimenovanie_RUS)}");
            var stockNameNameEngProp = new CombinedEntityPropertyInfo(aikiType, $"{BaseRealToirObject.PropertyName.StandardToirObject}.{BaseStandardToirObjectStructure.PropertyName.StockName}.{nameof(BaseNameToirObject.Naimenovanie_ENG)}");
            var stockNamecheNomereProp = new CombinedEntityPropertyInfo(aikiType, $"{BaseRealToirObject.PropertyName.StandardToirObject}.{BaseStandardToirObjectStructure.PropertyName.StockName}.{nameof(BaseNameToirObject.Chertezhnij_nomer)}");
            var parentObjectProp = new CombinedEntityPropertyInfo(aikiType, $"{BaseRealToirObject.PropertyName.ParentObject}.{BaseRealToirObject.PropertyName.StandardToirObject}");
            var parentObjectNameProp = new CombinedEntityPropertyInfo(aikiType, $"{BaseRealToirObject.PropertyName.ParentObject}.{BaseRealToirObject.PropertyName.StandardToirObject}.{nameof(BaseStandardToirObjectStructure.Name)}");
            var classCodeProp = new CombinedEntityPropertyInfo(aikiType, $"{AnyToirObject.PropertyName.ObjectClass}.{ToirObjectClass.PropertyName.ClassCode}");

            // Copied before the query runs, so only elements that match the collection's filter
            // are fetched.
            options.Filter = aikiCollection.Settings.Filter;

            options.AddProperties(aikiType, new[]
            {
                nameof(BaseElementOfRealToirObjectStructure.Kod_PDO_papka),
                nameof(BaseElementOfRealToirObjectStructure.Kod_PDO_nomer_v_papke),
                BaseRealToirObject.PropertyName.StandardToirObject,
                nameof(BaseElementOfRealToirObjectStructure.Zavodskoj_nomer),
                BaseRealToirObject.PropertyName.ParentObject,
                AnyToirObject.PropertyName.ObjectClass,
                BaseRealToirObject.PropertyName.Placement
            });

            options.AddProperties(new[]
            {
                stockNameNameProp,
                stockNameNameStdProp,
                stockNameOtchestvennoeProp,
                stockNameNameRusProp,
                stockNameNameEngProp,
                stockNamecheNomereProp,
                parentObjectProp,
                parentObjectNameProp,
                classCodeProp
            });

            ModelEntityManager.EntitiesResult aikiResult = _entityManager.GetEntitiesEx<BaseElementOfRealToirObjectStructure>(options);

            var result = new List<BaseElementOfRealToirObjectStructureModel>();

            foreach (ModelEntityManager.EntityResult aiki in aikiResult.Entities)
            {
                BaseElementOfRealToirObjectStructure aikiObject = (BaseElementOfRealToirObjectStructure)aiki.Entity;

                // Reads the actual-data records loaded for this element through the catalog key
                // created above; an empty list means the element has no actual data.
                List<DannieAktualjnie> actualDatas = aiki.Catalogs[customDataOptions].Select(ewri => ewri.Entity).Cast<DannieAktualjnie>().ToList();
                if (!actualDatas.Any())
                {
                    // An element with no actual data still gets one row, with the shared fields
                    // filled and the counter-related fields left unset.
                    BaseElementOfRealToirObjectStructureModel newModel = new BaseElementOfRealToirObjectStructureModel();
                    FillAikiModelWithourActualData(ref newModel, aikiObject);
                    if (aikiObject.ObjectClass != null)
                    {
                        newModel.ClassCode = aikiObject.ObjectClass.ClassCode;
                    }
                    result.Add(newModel);
                }
                else
                {
                    // Threshold for the "few hours" flags below. Each remainder that is an hours
                    // value is compared against it after the zero check.
                    var current = new HoursDurationValue(new Dalritor.DataStruct.Durations.HoursDuration(720000));
                    foreach (DannieAktualjnie actualData in actualDatas)
                    {
                        BaseElementOfRealToirObjectStructureModel newModel = new BaseElementOfRealToirObjectStructureModel();
                        FillAikiModelWithourActualData(ref newModel, aikiObject);
                        // Cast to the counter-kind type so its unit of measure and UID can be
                        // read. This relies on the counter and its class having been loaded
                        // through counterProp.
                        SpravochnikVidovSchetchikov counterClass = (SpravochnikVidovSchetchikov)actualData.Counter.CounterClass;
                        newModel.TotalPpr = actualData.TotalPpr;
                        newModel.TotalSne = actualData.TotalSne;
                        newModel.RemainderPpr = actualData.RemainderPpr;
                        newModel.RemainderSne = actualData.RemainderSne;
                        newModel.UnitOfMeasure = counterClass.Edinica_izmereniya.Tip_dannih;

                        // Collected later by GetCountersSource to find which counter kinds these
                        // rows use.
                        newModel.CounterClassUid = counterClass.UID;

                        // At most one of the two PPR flags is set. A null remainder sets neither.
                        // A non-positive remainder sets only NegativeOrZero. A positive hours
                        // remainder sets FewHours when subtracting the threshold leaves zero or
                        // less: a remainder equal to the threshold gives zero and sets the flag,
                        // while a larger one sets neither.
                        if (newModel.RemainderPpr != null && !newModel.RemainderPpr.IsPositive())
                        {
                            newModel.RemainderPprIsNegativeOrZero = true;
                        }
                        else if (newModel.RemainderPpr is HoursDurationValue &&
                            !newModel.RemainderPpr.Subtract(current).IsPositive())
                        {
                            newModel.RemainderPprIsFewHours = true;
                        }

                        // Same two-step classification as for PPR, applied to the SNE remainder.
                        if (newModel.RemainderSne != null && !newModel.RemainderSne.IsPositive())
                        {
                            newModel.RemainderSneIsNegativeOrZero = true;
                        }
                        else if (newModel.RemainderSne is HoursDurationValue &&
                            !newModel.RemainderSne.Subtract(current).IsPositive())
                        {
                            newModel.RemainderSneIsFewHours = true;
                        }

                        // Rows whose element has no object class keep ClassCode unset and sort
                        // ahead of or among the others according to OrderBy's handling of nulls.
                        if (aikiObject.ObjectClass != null)
                        {
                            newModel.ClassCode = aikiObject.ObjectClass.ClassCode;
                        }
                            
                        result.Add(newModel);
                    }
                }
            }
            var motorsReducer = new List<BaseElementOfRealToirObjectStructureModel>();
            var other = new List<BaseElementOfRealToirObjectStructureModel>();
            var others = new List<BaseElementOfRealToirObjectStructureModel>();
            // Sorted by class code, name, drawing number, then placement before grouping, so each
            // group below keeps this order.
            foreach (BaseElementOfRealToirObjectStructureModel modelEntry in result.OrderBy(im => im.ClassCode).ThenBy(im => im.NameRus).ThenBy(im => im.DrawingNumber).ThenBy(im => im.Placement))
            {
                // Engine, main-reducer and VSU rows are kept apart from all other rows, whatever
                // their counter values.
                if (modelEntry.Aiki is Dvigatelj || modelEntry.Aiki is Glavnij_reduktor || modelEntry.Aiki is VSU)
                {
                    motorsReducer.Add(modelEntry);
                }
                else if (!modelEntry.TotalPpr.IsPositive()
                    || !modelEntry.TotalSne.IsPositive()
                    || !modelEntry.RemainderPpr.IsPositive()
                    || !modelEntry.RemainderSne.IsPositive())
                {
                    other.Add(modelEntry);
                }
                else
                {
                    others.Add(modelEntry);
                }
            }
            var resultSorted = new List<BaseElementOfRealToirObjectStructureModel>();
            // Puts engines first, then main reducers, then VSU. Each Where keeps the sorted order
            // within its type.
            resultSorted.AddRange(motorsReducer.Where(d => d.Aiki is Dvigatelj));
            resultSorted.AddRange(motorsReducer.Where(d => d.Aiki is Glavnij_reduktor));
            resultSorted.AddRange(motorsReducer.Where(d => d.Aiki is VSU));
            // Rows with a non-positive total or remainder come right after the engine, reducer and
            // VSU groups, followed by all remaining rows.
            resultSorted.AddRange(other.Concat(others));
            return resultSorted;
        }

        /// <summary>
        /// Builds an IN filter on UID from the counter-class UIDs of the given models, dropping
        /// nulls and duplicates. For example, models with UIDs A, A, null and B give the filter UID
        /// IN (A, B).
        /// </summary>
        public IEnumerable<SpravochnikVidovSchetchikov> GetCountersSource(IEnumerable<BaseElementOfRealToirObjectStructureModel> models)
        {
            ConstantExpression[] uids =
                models
                    .Select(m => m.CounterClassUid)
                    .Where(i => i != null)
                    .Distinct()
                    .Select(i => new ConstantExpression(i))
                    .ToArray();
            Expression expression = Expression.In(Expression.EntityProperty("UID"), uids);
            RetrieveOptions<SpravochnikVidovSchetchikov> options = new RetrieveOptions<SpravochnikVidovSchetchikov>(_dataStructService.GetModel())
            {
                Filter = expression
            };
            // Only the Name property is requested for the counter kinds.
            options.AddPropertyToLoad("Name");
            IEnumerable<SpravochnikVidovSchetchikov> result = _entityManager.GetEntities(options);

            return result;
        }

        /// <summary>
        /// Fills the fields every row of an element shares, whether or not it has actual data. Each
        /// optional link is checked for null, so missing data leaves the matching model fields
        /// unset.
        /// </summary>
        private void FillAikiModelWithourActualData(ref BaseElementOfRealToirObjectStructureModel newModel, BaseElementOfRealToirObjectStructure aiki)
        {
            newModel.Aiki = aiki;
            newModel.Folder = aiki.Kod_PDO_papka;
            newModel.NumberInFolder = aiki.Kod_PDO_nomer_v_papke;
            if (aiki.StandardToirObject != null)
            {
                // The standard object is cast to reach StockName. Both NameRus and DrawingNumber
                // stay unset when there is no stock name.
                BaseNameToirObject stockName = ((BaseStandardToirObjectStructure)aiki.StandardToirObject).StockName;
                if (stockName != null)
                {
                    // NameRus is taken from NameRusEng, one of the loaded stock-name fields, and
                    // is later used as the second sort key.
                    newModel.NameRus = stockName.NameRusEng;
                    newModel.DrawingNumber = stockName.Chertezhnij_nomer;
                }
            }
            newModel.Placement = aiki.Placement;
            newModel.SerialNumber = aiki.Zavodskoj_nomer;
            BaseRealToirObject parentObject = aiki.ParentObject;
            // The parent name comes from the parent's standard object and is set only when the
            // parent and that object both exist.
            if (parentObject != null)
            {
                var parentNameEntity = parentObject.StandardToirObject;
                if (parentNameEntity != null)
                {
                    newModel.ParentObjectName = parentObject.StandardToirObject.Name;
                }
            }
        }
    }
}
