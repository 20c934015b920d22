/*
 * Declares the WCF login operations, which accept either a login and password or a token. Each
 * comes in two overloads, with and without an explicit AuthType. All overloads return a
 * LoginResult and take an optional realm. WCF does not allow two operations with the same wire
 * name, so each overload is given its own Name. A separate call reports whether a login's password
 * has expired.
 */
using System.ServiceModel;

namespace VeldeLin.Core.AppServiceContract
{
    /// <summary>
    /// Derives from IAuthenticationService. WCF exposes the inherited operations on this endpoint
    /// only if that base interface is itself marked as a service contract.
    /// </summary>
    [ServiceContract]
    public interface IFormAuthenticationService : IAuthenticationService
    {
        /// <summary>
        /// 登陆方法，采用默认AuthType（AuthType.Local）
        /// </summary>
        [OperationContract(Name = "Login")]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        LoginResult Login(string login, string password, string realm = null);

        /// <summary>
        /// The explicit Name gives this overload a distinct action on the wire. Without it, the two
        /// Login overloads would clash and the service description would fail to load.
        /// </summary>
        [OperationContract(Name = "LoginByAuthType")]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        LoginResult Login(string login, string password, AuthType authType, string realm = null);

        /// <summary>
        /// The token-based login is kept apart from the password one, and the realm parameter
        /// defaults to null as it does there.
        /// </summary>
        [OperationContract(Name = "LoginWithToken")]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        LoginResult LoginWithToken(string token, string realm = null);

        /// <summary>
        /// The Name separates this overload from the other LoginWithToken. Optional parameter
        /// defaults exist only for C# code compiled against this interface; proxies generated from
        /// metadata must pass every argument.
        /// </summary>
        [OperationContract(Name = "LoginWithTokenByAuthType")]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        LoginResult LoginWithToken(string token, AuthType authType, string realm = null);

        /// <summary>
        /// Has no explicit Name, so its wire name is the method name. The AuthType.Local default
        /// applies only to callers that compile against this interface directly.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        bool CheckPasswordExpire(string loginName, AuthType authType = AuthType.Local);
    }
}
