using PDFCore.App;
using PDFCore.Entity;
using System.Runtime.InteropServices;
namespace PDFCore
{
    /// <summary>
    /// COM clients bind to this Guid and to the DispId numbers below; changing either, or reusing a
    /// number, breaks already-built late-bound callers.
    /// </summary>
    [ComVisible(true)]
    [Guid("4121699B-2135-487A-B39B-3E2EC9E346B6")]
    public interface IPDFCore
    {
        /// <summary>
        /// 获取模块版本
        /// </summary>
        [DispId(1)]
        int GetVersion();
        /// <summary>
        /// app初始化。全局调用一次
        /// </summary>
        [DispId(2)]
        void Init();
        /// <summary>
        /// 获取原稿的页数
        /// </summary>
        /// <param name="sourceFile">原稿</param>
        /// <param name="errorInfo">错误描述</param>
        /// <returns>获取到的页数</returns>
        [DispId(3)]
        int GetPageCount(string sourceFile, string pwd, out string errorInfo);

        /// <summary>
        /// 判断原稿是否加密
        /// </summary>
        /// <param name="sourceFile">原稿</param>
        /// <param name="errorInfo">错误描述</param>
        /// <returns>结果。1：加密；0：非加密；其它值：失败</returns>
        [DispId(4)]
        int IsEncrypted(string sourceFile, out string errorInfo);


        /// <summary>
        /// 验证密码是否正确
        /// </summary>
        /// <param name="sourceFile">原稿</param>
        /// <param name="pwd">原稿密码</param>
        /// <param name="errorInfo">输出错误描述</param>
        /// <returns>结果。1：密码正确；0：密码不正确；其它值：失败</returns>
        [DispId(5)]
        int IsPwdCorrect(string sourceFile, string pwd, out string errorInfo);

        /// <summary>
        /// 验证pdf是否扫描的图形pdf
        /// </summary>
        /// <param name="sourceFile">原稿</param>
        /// <param name="pwd">原稿密码，为空时传null</param>
        /// <param name="errorInfo">输出错误描述</param>
        [DispId(6)]
        int IsImagePDF(string sourceFile, string pwd, out string errorInfo);






        /// <summary>
        /// 执行转换任务
        /// </summary>
        /// <param name="strCmd">转换参数</param>
        /// <param name="parm">配置参数</param>
        /// <param name="process">进度回调委托</param>
        /// <param name="errorInfo">错误信息</param>
        [DispId(7)]
        int Convert(string strCmd, string parm, ConvertProgress process, out string errorInfo);




        /// <summary>
        /// 合并文档
        /// </summary>
        [DispId(8)]
        int Merge(string strCmd, string parm, ConvertProgress process, out string errorInfo);




        /// <summary>
        /// 提取页
        /// </summary>
        [DispId(9)]
        int Extract(string strCmd, string parm, ConvertProgress process, out string errorInfo);


        /// <summary>
        /// Deletes pages as described by the configuration string parm, reporting through process;
        /// errorInfo carries the failure text.
        /// </summary>
        [DispId(10)]
        int PDFDeletePages(string parm, ConvertProgress process, out string errorInfo);


        /// <summary>
        /// Compresses the PDF described by parm, reporting through process; errorInfo carries the
        /// failure text.
        /// </summary>
        [DispId(11)]
        int PDFCompress(string parm, ConvertProgress process, out string errorInfo);


        /// <summary>
        /// Adds a watermark as described by parm, reporting through process; errorInfo carries the
        /// failure text.
        /// </summary>
        [DispId(12)]
        int PDFAddWatermark(string parm, ConvertProgress process, out string errorInfo);


        /// <summary>
        /// Pdf加密
        /// </summary>
        [DispId(13)]
        int PDFEncrypt(string sourceFile, string pwd, string newPwd, string destPath, out string errorInfo);


        /// <summary>
        /// Pdf解密
        /// </summary>
        [DispId(14)]
        int PDFDecrypt(string sourceFile, string pwd, string destPath, out string errorInfo);
    }
}
