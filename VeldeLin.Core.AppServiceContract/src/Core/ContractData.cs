/*
 * Declares memberless classes in VeldeLin.Core, plus one in VeldeLin.Core.DomainModel, so
 * signatures that name them compile. With no members, an instance carries no data.
 */
namespace VeldeLin.Core
{
    // Data types that the administration contracts of this part name in their signatures only.
    public class ApplicationCriteria01 { }
    public class ApplicationData01 { }
    public class OperationCriteria01 { }
    public class OperationData01 { }
    /// <summary>
    /// Criteria, Data and UpdateRequest classes are distinct types even when empty, so one cannot
    /// be passed where another is declared.
    /// </summary>
    public class OperationUpdateRequest { }
    public class RoleData01 { }
    public class RoleUpdateRequest { }
    public class ACLCriteria01 { }
    public class ACLData01 { }
    public class ACLUpdateRequest { }
    public class AuditLogCriteria01 { }
    public class AuditLogData01 { }
    public class AuditLogUpdateRequest { }
    public class AuditLogCategoryData01 { }
    public class ConfigurationCriteria01 { }
    public class ConfigurationItemData01 { }
    public class ConfigurationCategoryItemData01 { }
    public class ConfigurationCategoryCriteria { }
    public class ConfigurationUpdateRequest { }
    public class ClosingData01 { }
    public class AccountClosedData01 { }
    public class UploadFileInfo { }
    public class UploadFileResult { }
    public class MenuCriteria01 { }
    public class MenuData01 { }
    public class LanguageData { }
    public class ResetPasswordResult { }
    public class ResourceCriteria01 { }
    public class ResourceData01 { }
    public class ResourceRelationCriteria01 { }
    public class ResourceRelationData01 { }
}

namespace VeldeLin.Core.DomainModel
{
    /// <summary>
    /// This class is in DomainModel, unlike the others, so callers need that namespace imported.
    /// </summary>
    public class ChangePasswordUpdateRequest { }
}
