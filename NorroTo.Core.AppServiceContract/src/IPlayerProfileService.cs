/*
 * Declares a WCF service contract for user and player profile operations, together with the
 * SendEmailResult outcome type that two of its operations return. All fourteen operations carry
 * the same five fault contracts, so a caller handles one set of typed faults whatever it calls.
 * Profile data goes in and out as UserProfileData, while search and lookup return NorroToUserData,
 * a separate type. The contract itself sets no call order between operations.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace NorroTo.Core.AppServiceContract
{
    /// <summary>
    /// WCF contract for player profiles. Most operations take no user argument and so act on the
    /// calling user; the fault list includes a not-logged-in fault for that case.
    /// </summary>
    [ServiceContract]
    public interface IUserProfileService
    {
        /// <summary>
        /// Takes a whole UserProfileData and returns nothing, so a client learns that input was
        /// rejected only through one of the declared faults, such as the validation ones.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        void AddUser(UserProfileData userData);

        /// <summary>
        /// Returns the same UserProfileData type that AddUser accepts, so a change to that type
        /// affects both directions of the contract.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        UserProfileData GetCurrentProfile();

        /// <summary>
        /// Coins come back as decimal, which holds base-10 amounts exactly; with double, a value
        /// such as 0.1 could round both on the wire and when summed.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        decimal GetTotalCoins();

        /// <summary>
        /// Takes the PIN as a plain string and sets no length or format here, so any such rule has
        /// to come from the service and reaches clients through the declared validation faults.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        void UpdatePin(string pin);

        /// <summary>
        /// Like UpdatePin, this returns nothing, so success is signalled only by the absence of a
        /// fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        void UpdatePlayerName(string playerName);

        /// <summary>
        /// The bool return lets a PIN match test come back as an ordinary reply, while faults
        /// remain declared for failures of the call itself.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        bool CheckPin(string pin);

        /// <summary>
        /// Reports the send outcome as a SendEmailResult; because Error is the enum's zero value, a
        /// result that was never set reads as Error rather than Success.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        SendEmailResult UpdateEmail(string newEmail);

        /// <summary>
        /// Carries only a Guid token and no address, so this signature gives the call no way to
        /// name the new email itself.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        void ConfirmedUpdateEmail(Guid token);

        /// <summary>
        /// Takes no argument and returns a SendEmailResult, so it can report No_Email or
        /// CannotSendEmail for the caller's own account as a normal reply.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        SendEmailResult RecoveryPin();

        /// <summary>
        /// Returns the PIN itself as a string, unlike CheckPin, which only tests a given value
        /// against it.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        string GetPin();

        /// <summary>
        /// FindUser and CountUser share NorroToUserCriteria; sorting and paging apply only to
        /// FindUser.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        IList<NorroToUserData> FindUser(NorroToUserCriteria searchCriteria, Alrato.Core.Data.SortingCriteria sortingCriteria, Alrato.Core.Data.PagingCriteria pagingCriteria);

        /// <summary>
        /// Takes no sorting or paging, so its total can size the paging of FindUser: with 45
        /// matches and pages of 20, a client needs 3 pages.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        int CountUser(NorroToUserCriteria searchCriteria);

        /// <summary>
        /// Looks a user up by userCode and returns NorroToUserData, the same type FindUser lists,
        /// not the UserProfileData that GetCurrentProfile returns.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        NorroToUserData GetUser(string userCode);

        /// <summary>
        /// One bool turns the setting on or off, so a client passes false to disable it rather than
        /// calling a separate operation.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        void SetEnableAutoPin(bool isEnable);
    }
    /// <summary>
    /// Outcome of an email-sending operation. The values are serialized by name, so renaming or
    /// removing one breaks existing clients.
    /// </summary>
    public enum SendEmailResult
    {
        /// <summary>
        /// Error is the first member and so the default value of the enum.
        /// </summary>
        Error,
        /// <summary>
        /// Members take implicit values in declaration order, Success being 1; inserting a member
        /// above another shifts the numbers of all members after it, which matters to any code that
        /// casts them to int.
        /// </summary>
        Success,
        /// <summary>
        /// Keeps a malformed address apart from No_Email and CannotSendEmail, so callers can tell
        /// bad input from a missing address or a failed delivery.
        /// </summary>
        Wrong_Email_Format,
        /// <summary>
        /// Returned when no email address is available to send to.
        /// </summary>
        No_Email,
        /// <summary>
        /// Returned when the address is there but the mail cannot be sent to it.
        /// </summary>
        CannotSendEmail
    }
}
