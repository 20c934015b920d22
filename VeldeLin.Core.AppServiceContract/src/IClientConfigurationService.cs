/*
 * Declares a WCF contract whose single parameterless Find returns configuration items as the
 * concrete List type, with the same five fault types as the other contracts. Because Find takes no
 * parameters, the caller cannot narrow what comes back.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Alrato.Core;
using Microsoft.Practices.EnterpriseLibrary.Validation;

namespace VeldeLin.Core.AppServiceContract
{
    [ServiceContract]
    public interface IClientConfigurationService
    {
        [OperationContract]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(ValidationResults))]
        [FaultContract(typeof(UserNotLoginException))]
        List<ConfigurationItemData01> Find();    
    }
}
