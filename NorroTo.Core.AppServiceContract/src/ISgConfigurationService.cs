/*
 * Defines a read-only WCF contract for configuration: the full list of SgConfigurationData entries
 * and a single decimal deposit multiplier. The contract has no write operation. Both methods
 * declare the same five typed faults as the other service contracts.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace NorroTo.Core.AppServiceContract
{
    [ServiceContract]
    public interface ISgConfigurationService
    {
        /// <summary>
        /// Takes no filter or paging, so every entry comes back in one call as an IList.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        IList<SgConfigurationData> GetAllConfiguration();


      
        /// <summary>
        /// Deposit multiplier
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        decimal GetDepositMultiplier();
    }
}
