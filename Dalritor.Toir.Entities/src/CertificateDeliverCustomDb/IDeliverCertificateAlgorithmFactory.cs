/*
 * Defines three repository kinds and a factory interface whose single method turns a chosen kind
 * into a DeliverCertificatesAlgorithm instance for the caller to run.
 */
namespace Dalritor.Toir.Entities.CertificateDeliverCustomDb
{
    public enum DeliverCertificateRepositoryType
    {
        /// <summary>Маленький репозиторий.</summary>
        Small,

        /// <summary>Полный очистка.</summary>
        FullClear,

        /// <summary>Полное обновление.</summary>
        FullUpdate,
    }

    public interface IDeliverCertificateAlgorithmFactory
    {
        DeliverCertificatesAlgorithm GetDeliverCertificatesAlgorithm(DeliverCertificateRepositoryType repositoryType);
    }
}
