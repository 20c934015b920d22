using System.ServiceModel;
using VeldeLin.Core;

namespace NorroTo.Core.AppServiceContract
{
    /// <summary>
    /// WCF contract that reads a Facebook user's profile from an access token, before that user has an account.
    /// </summary>
    [ServiceContract]
    public interface IFacebookAuthenticationService
    {
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        ApplicationProfileData GetFaceBookProfile(string token);
    }
}
