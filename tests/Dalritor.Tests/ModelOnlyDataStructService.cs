/*
 * Serves the one in-memory model it is given, counts only that instance as current, and refuses to
 * save.
 */
using System;
using System.Collections.Generic;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Services;

namespace Dalritor.Tests
{
    /// <summary>
    /// Hands the in-memory model to the validator and the evaluator; nothing else is asked of it.
    /// </summary>
    internal class ModelOnlyDataStructService : IDataStructService
    {
        private readonly IModel _model;

        public ModelOnlyDataStructService(IModel model)
        {
            _model = model;
        }

        public IModel GetModel() => _model;

        /// <summary>
        /// Only the very instance passed to the constructor counts as the current model.
        /// </summary>
        public bool IsModelActual(IModel model) => model == _model;

        /// <summary>
        /// Always reports the model as current, so no refresh is attempted.
        /// </summary>
        public bool CheckIfModelActualAndTryToSafeRefresh(IModel model = null) => true;

        /// <summary>
        /// Saving throws, so any path that tries to persist the model fails loudly.
        /// </summary>
        public bool SaveModel(IModel model, string userName, IEnumerable<string> tags, DateTime now, out string message) => throw new NotSupportedException();

        public void Start()
        {
        }

        public void ReloadModel()
        {
        }

        public IModel InitializeModel(IModelStorage modelStorage, bool useLocalCache = true) => _model;

        public bool CheckNeedPSInDB() => false;
    }
}
