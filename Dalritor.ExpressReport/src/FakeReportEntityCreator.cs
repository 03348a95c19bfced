/*
 * Connects FakeReportEntity to the model's entity creation. The creator keeps the expression
 * services it is built with and hands them to each report entity it creates, and it accepts only
 * FakeReportEntityType.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using System;

namespace Dalritor.ExpressReport {

    public class FakeReportEntityCreator : DalritorModelEntityCreator {
        private readonly IExpressionEvaluator _expressionEvaluator;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IExpressionConverter _expressionConverter;
        private readonly IExpressionValidator _expressionValidator;

        public FakeReportEntityCreator(IExpressionEvaluator expressionEvaluator, IExpressionParsing expressionParsing, IExpressionConverter expressionConverter, IExpressionValidator expressionValidator) {
            _expressionEvaluator = expressionEvaluator;
            _expressionParsing = expressionParsing;
            _expressionConverter = expressionConverter;
            _expressionValidator = expressionValidator;
            // Registers the creator under the type name FakeEntityType.
            EntityTypeName = "FakeEntityType";
        }
        
        public override IEntity CreateEntity(EntityType entityType, IEntityManager entityManager) {
            if (entityType is FakeReportEntityType fakeReportEntityType) {
                // The entity type's Name becomes the entity's Name and the group is empty.
                return new FakeReportEntity(fakeReportEntityType, entityManager, _expressionEvaluator, _expressionParsing, _expressionConverter, _expressionValidator, entityType.Name, string.Empty);
            }
            // Any entity type that is not a FakeReportEntityType is rejected with
            // ArgumentException.
            throw new ArgumentException();
        }

        public override IArrayType<IEntity> CreateArray(IRuntimePropertyInfo ownerProperty, IEntity owner) {
            // An owner that is not a FakeReportEntity is passed on as null.
            return new ReportArrayType(ownerProperty, owner as FakeReportEntity);
        }
        
        public override bool IsAcceptable(EntityType entityType) {
            return entityType is FakeReportEntityType;
        }

        /// <summary>
        /// Every accepted type gets rank 0.
        /// </summary>
        public override int AcceptableRank(EntityType entityType) {
            return 0;
        }
        public override Type GetCorrespondingNetType() {
            return typeof(FakeReportEntity);
        }
    }
}
