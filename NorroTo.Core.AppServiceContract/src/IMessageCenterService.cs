/*
 * Declares the WCF operations for a user's message list: total and unread counts, a sorted and
 * paged listing, opening one message and removing one. The counts and the listing take an explicit
 * userCode, while opening and removal go by message Guid alone. Each operation declares the same
 * five fault contracts.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Alrato.Core.Data;

namespace NorroTo.Core.AppServiceContract
{
    /// <summary>
    /// WCF contract for the messages sent to a user.
    /// </summary>
    [ServiceContract]
    public interface IMessageCenterService
    {
        /// <summary>
        /// The total that paging through GetAllMessages needs. For example, 25 messages at PageSize
        /// 10 means PageIndex 0 to 2.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        int Count(string userCode);

        /// <summary>
        /// Returns a count kept separate from Count's total, limited to unread messages.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        int CountUnread(string userCode);

        /// <summary>
        /// PageIndex counts from 0, so PageIndex 1 with PageSize 20 returns the 21st to 40th
        /// message in the sort order.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        IList<NotificationMessageData> GetAllMessages(string userCode, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria);

        /// <summary>
        /// Returns one message by its Guid; no userCode is passed.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        NotificationMessageData OpenMessage(Guid messageId);

        /// <summary>
        /// Takes only the message Guid and returns nothing.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        void Remove(Guid messageId);
    }
}
