/*
 * Licenses seven Aspose libraries (PDF, Words, Slides, Cells, Imaging, CAD, Page) from one
 * embedded Base64 license in a single static call.
 */
using Aspose.CAD;
using Aspose.Cells;
using Aspose.Imaging;
using Aspose.Page;
using Aspose.Pdf;
using Aspose.Slides;
using Aspose.Words;
using System;
using System.IO;

namespace PDFCore.App
{
    public class JLicense
    {
        private const string LicenseContent = "<ASPOSE_LICENSE_BASE64>";

        public static void SetTotal()
        {
            var s = LicenseContent;
            // If the constant is not valid Base64, this throws FormatException before any library
            // is licensed.
            byte[] bytes = Convert.FromBase64String(s);
            var license = new Aspose.Pdf.License();
            // Each library reads from its own MemoryStream over the shared bytes, so each read
            // starts at position 0. If any SetLicense call throws, the libraries after it in this
            // order stay unlicensed.
            license.SetLicense(new MemoryStream(bytes));
            var wordLicense = new Aspose.Words.License();
            wordLicense.SetLicense(new MemoryStream(bytes));
            var pptLicense = new Aspose.Slides.License();
            pptLicense.SetLicense(new MemoryStream(bytes));
            var excelLicense = new Aspose.Cells.License();
            excelLicense.SetLicense(new MemoryStream(bytes));
            var imageLicense = new Aspose.Imaging.License();
            imageLicense.SetLicense(new MemoryStream(bytes));
            var cadLicense = new Aspose.CAD.License();
            cadLicense.SetLicense(new MemoryStream(bytes));
            var pageLicense = new Aspose.Page.License();
            pageLicense.SetLicense(new MemoryStream(bytes));
        }
    }
}
