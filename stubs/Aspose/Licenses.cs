// Stand-in for the licence classes of the Aspose libraries (paid; no registry serves them).
// Every SetLicense refuses: the licence check stays in force.
using System;
using System.IO;

namespace Aspose
{
    public abstract class LicenseBase
    {
        public void SetLicense(Stream stream)
        {
            throw new InvalidOperationException("The Aspose licence is not valid: no licence is available to this build.");
        }
    }
}

namespace Aspose.Pdf { public class License : LicenseBase { } }
namespace Aspose.Words { public class License : LicenseBase { } }
namespace Aspose.Slides { public class License : LicenseBase { } }
namespace Aspose.Cells { public class License : LicenseBase { } }
namespace Aspose.Imaging { public class License : LicenseBase { } }
namespace Aspose.CAD { public class License : LicenseBase { } }
namespace Aspose.Page { public class License : LicenseBase { } }
