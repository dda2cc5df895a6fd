/*
 * Lists the command kinds for conversions into and out of PDF, page, merge and security operations
 * on PDF and office files, and four queries.
 */
using PDFCore.Entity;
using System.Drawing;
using System.Drawing.Imaging;

using System.Text;

namespace PDFCore.App
{
    public enum JCmdType
    {
        None,
        PDF2Doc,
        PDF2Docx,
        PDF2Pptx,
        PDF2XLS,
        PDF2Xlsx,
        PDF2Jpg,
        PDF2Png,
        PDF2Bmp,
        PDF2Tif,
        PDF2Gif,
        PDF2Txt,
        PDF2Xml,
        PDF2Cad,
        Cad2PDF,
        Doc2PDF,
        Docx2PDF,
        Xls2PDF,
        Xlsx2PDF,
        Jpg2PDF,
        Png2PDF,
        Bmp2PDF,
        Ppt2PDF,
        Pptx2PDF,
        Xml2PDF,
        PDFPickupPages,
        PDFDeletePages,
        PDFEncrypt,
        PDFDecrypt,
        PDFAddWatermark,
        PDFCompress,
        PDFMerge,
        PDFExtractPages,
        PDFExtractImages,
        PptExtractPages,
        PPTMerge,
        WordExtractPages,
        WordMerge,
        ExcelExtractPages,
        /// <summary>
        /// The last four members name queries, matching the IPDFCore methods of the same names.
        /// </summary>
        GetPageCount,
        IsImagePDF,
        IsEncrypted,
        IsPwdCorrect
    };
}
