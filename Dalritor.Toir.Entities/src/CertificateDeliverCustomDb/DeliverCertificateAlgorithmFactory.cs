/*
 * Builds a DeliverCertificatesAlgorithm from a load repository and a save repository. The pair is
 * chosen by the requested repository type, and each repository is constructed from the services
 * injected into this factory. For the two full types, the save repository's SavedHistoricalValues
 * event is subscribed to the load repository's SaveHistoricalValues method, so whatever the save
 * side raises reaches the load side built alongside it. The flight certificate repository and the
 * log service go straight to the algorithm. Every call creates fresh repositories, so no state is
 * shared between the algorithms it returns.
 */
using System;
using Dalritor.Core;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.CertificateDeliverCustomDb.Data2;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Toir.Interfaces.Manager;

namespace Dalritor.Toir.Entities.CertificateDeliverCustomDb
{
    public class DeliverCertificateAlgorithmFactory : IDeliverCertificateAlgorithmFactory
    {
        /// <summary>
        /// These services are held only to be passed to the repositories and the algorithm built in
        /// GetDeliverCertificatesAlgorithm; the factory itself calls none of them.
        /// </summary>
        private readonly IDataStructService _dataStructService;
        private readonly IEntityManager _entityManager;
        private readonly IDbConnectionManager _dbConnectionManager;
        private readonly IAuthenticationService _authenticationService;
        private readonly ISqlAdapter _sqlAdapter;
        private readonly IFlightCertificateRepository _flightCertificateRepository;
        private readonly IModelLogService _logService;

        public DeliverCertificateAlgorithmFactory(
            IDataStructService dataStructService, 
            IEntityManager entityManager, 
            IDbConnectionManager dbConnectionManager, 
            IAuthenticationService authenticationService, 
            ISqlAdapter sqlAdapter, 
            IFlightCertificateRepository flightCertificateRepository, 
            IModelLogService logService)
        {
            _dataStructService = dataStructService;
            _entityManager = entityManager;
            _dbConnectionManager = dbConnectionManager;
            _authenticationService = authenticationService;
            _sqlAdapter = sqlAdapter;
            _flightCertificateRepository = flightCertificateRepository;
            _logService = logService;
        }

        /// <summary>
        /// Returns a new algorithm on each call and caches nothing, so each event subscription made
        /// here links only the two repositories created in the same call.
        /// </summary>
        public DeliverCertificatesAlgorithm GetDeliverCertificatesAlgorithm(DeliverCertificateRepositoryType repositoryType)
        {
            IDeliverCertificateLoadRepository loadRepo;
            IDeliverCertificateSaveRepository saveRepo;

            switch (repositoryType)
            {
                // Small pairs the SQL-only load repository with the clearing save repository and
                // subscribes nothing to the save repository's events.
                case DeliverCertificateRepositoryType.Small:
                    loadRepo = new DeliverCertificateLoadSmallRepository(_sqlAdapter);
                    saveRepo = new DeliverCertificateSaveClearRepository(_dbConnectionManager, _dataStructService, _authenticationService, _sqlAdapter);
                    break;
                case DeliverCertificateRepositoryType.FullClear:
                    var fullLoadRepo = new DeliverCertificateLoadFullRepository(_dataStructService, _entityManager, _sqlAdapter, _logService);
                    var clearSaveRepo = new DeliverCertificateSaveClearRepository(_dbConnectionManager, _dataStructService, _authenticationService, _sqlAdapter);
                    // The handler is attached before either repository reaches the algorithm, so
                    // it is already in place when saving runs.
                    clearSaveRepo.SavedHistoricalValues += new Action<System.Collections.Generic.IEnumerable<ICalculatedCounterTotalValue>>(fullLoadRepo.SaveHistoricalValues);
                    loadRepo = fullLoadRepo;
                    saveRepo = clearSaveRepo;
                    break;
                case DeliverCertificateRepositoryType.FullUpdate:
                    var updateLoadRepo = new DeliverCertificateLoadFullRepository(_dataStructService, _entityManager, _sqlAdapter, _logService);
                    var updateSaveRepo = new DeliverCertificateSaveUpdateRepository(_dataStructService, _dbConnectionManager, _authenticationService, _sqlAdapter);
                    // This is the same wiring as in the full-clear case, written as a method group
                    // rather than an explicit delegate; the two forms behave alike.
                    updateSaveRepo.SavedHistoricalValues += updateLoadRepo.SaveHistoricalValues;
                    loadRepo = updateLoadRepo;
                    saveRepo = updateSaveRepo;
                    break;
                // Any other value, such as an undefined integer cast to the enum, throws here;
                // without this branch the two repository variables would have no value to return.
                default:
                    throw new ArgumentOutOfRangeException(nameof(repositoryType), repositoryType, null);
            }

            // The argument order is load repository, save repository, flight certificate
            // repository, then log service, matching the algorithm's constructor.
            return new DeliverCertificatesAlgorithm(loadRepo, saveRepo, _flightCertificateRepository, _logService);
        }
    }
}
