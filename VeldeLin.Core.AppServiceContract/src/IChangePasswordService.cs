/*
 * Declares a one-operation WCF contract that changes a password from a
 * ChangePasswordUpdateRequest. ValidationFault is the same Enterprise Library type that the other
 * contracts name in full; here it is imported through its namespace.
 */
using System.ServiceModel;
using Alrato.Core;
using VeldeLin.Core.DomainModel;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF;

namespace VeldeLin.Core.AppServiceContract
{
    [ServiceContract]
    public interface IChangePasswordService
    {
        [OperationContract]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(ValidationFault))]
        [FaultContract(typeof(ValidationResults))]
        [FaultContract(typeof(UserNotLoginException))]
        void ChangePassword(ChangePasswordUpdateRequest request);
    }
}
