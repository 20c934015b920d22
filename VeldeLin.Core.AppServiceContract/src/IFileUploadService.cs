/*
 * Declares the WCF operations for moving files between client and service. They upload from an
 * UploadFileInfo, delete by file name plus a second string argument, read a whole file as a byte
 * array and write a byte array to a path. Each operation declares the same five fault types, so
 * failures arrive as typed faults. ReadFile and WriteFile carry the entire file content in a
 * single message, so the binding's message size limits cap how large a file can move in one call.
 */
using System.ServiceModel;
using Alrato.Core.Data;

namespace VeldeLin.Core.AppServiceContract
{
    /// <summary>
    /// Upload and SaveAndUploadFile share the same request and result types, so a client picks
    /// between them only by operation name. Delete returns nothing, so its success is shown only by
    /// the absence of a fault. WriteFile answers with a string, while ReadFile answers with raw
    /// bytes.
    /// </summary>
    [ServiceContract]
    public interface IFileUploadService
    {
        // FileUpload
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        UploadFileResult Upload(UploadFileInfo request);

        //Delete File 
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        void Delete(string fileName, string uploadPathConfiguration);

        /// <summary>
        ///Read File 
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        byte[] ReadFile(string filePath);
        /// <summary>
        /// Write File 
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        string WriteFile(byte[] byteData, string filePath);
        /// <summary>
        /// Save File In DB and Upload in Folder
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        UploadFileResult SaveAndUploadFile(UploadFileInfo data);
    }
}
