/*
 * Extends FileInfoCriteria with optional start and end SoFileRelationType values.
 */
using VeldeLin.Core;

namespace VeldeLin.So
{
    public class SoFileInfoCriteria : FileInfoCriteria
    {
        public SoFileRelationType? FileTypeStart { get; set; }
        public SoFileRelationType? FileTypeEnd { get; set; }

    }
}
