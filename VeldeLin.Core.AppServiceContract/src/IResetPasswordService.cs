/*
 * Declares a single WCF operation that takes a login and an email and returns a
 * ResetPasswordResult. It declares the same five typed faults as the other contracts.
 */
using System.ServiceModel;
using Alrato.Core.Data;

namespace VeldeLin.Core.AppServiceContract
{
    /// <summary>
    /// The marked contract for the password reset operation.
    /// </summary>
    [ServiceContract]
    public interface IResetPasswordService
    {
        /// <summary>
        /// The outcome is carried in the ResetPasswordResult as well as through faults, so callers
        /// should inspect the returned object and not only catch exceptions.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        ResetPasswordResult ResetPassword(string login, string email);
    }
}
