/*
 * Defines shared file-kind and outcome enums and the ConvertProgress callback that IPDFCore
 * operations take.
 */
namespace PDFCore.Entity
{
    public enum JFileType
    {
        PDF, Word, Ppt, Excel, Image, Cad, Txt, Unknown
    }

    public enum MethodResult
    {
        Success,     //成功
        Fail,        //失败
        Abort,       //放弃
        True,
        False
    }

    public delegate int ConvertProgress(int pageNo,int sourcePtr);
}
