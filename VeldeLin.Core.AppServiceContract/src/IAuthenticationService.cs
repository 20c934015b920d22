/*
 * Declares the WCF contract for reading the current user's profile and for logging out; both
 * operations declare the same five fault types as the other contracts.
 */
using System.ServiceModel;
using Alrato.Core;
using Microsoft.Practices.EnterpriseLibrary.Validation;

namespace VeldeLin.Core.AppServiceContract
{
    [ServiceContract]
    public interface IAuthenticationService
    {
        /// <summary>
        /// The isThrowEx default of true applies only to callers compiling against this interface.
        /// The value is always sent as a parameter, and proxies generated from metadata do not see
        /// the default.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(ValidationResults))]
        [FaultContract(typeof(UserNotLoginException))]
        UserProfile GetCurrentUserProfile(bool isThrowEx = true);
        
        [OperationContract]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(ValidationResults))]
        [FaultContract(typeof(UserNotLoginException))]
        void Logout();
    }
}
