// Stand-in for Enterprise Library's validation block (Microsoft.Practices.EnterpriseLibrary.Validation
// and its WCF integration), which no registry serves. The contracts name these two types only as
// fault details in [FaultContract]; nothing validates with them, so they carry no rules.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Microsoft.Practices.EnterpriseLibrary.Validation
{
    [Serializable]
    public class ValidationResults : List<string>
    {
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF
{
    [DataContract]
    public class ValidationFault
    {
        [DataMember]
        public List<string> Details { get; set; }
    }
}
