using System.Linq;
using PDFCore.Entity;

namespace PDFCore.Operate
{
    /// <summary>
    /// 操作基类
    /// </summary>
    public abstract class OperateBase : ProcessBase
    {
        /// <summary>
        /// Each operation returns a MethodResult and fills errorInfo, which subclasses set to the
        /// exception message on Fail.
        /// </summary>
        public abstract MethodResult Merge(MergeTaskInput input, out string errorInfo);

        public abstract MethodResult Extract(ExtractTaskInput input, out string errorInfo);

        public OperateBase(ConvertProgress callBack, int sourcePtr) 
            : base(callBack, sourcePtr) 
        {
        }

        /// <summary>
        /// A merged file's 1-based page list; an empty or missing list takes all pageCount pages.
        /// </summary>
        protected static int[] PagesOrAll(int[] pages, int pageCount)
        {
            return pages != null && pages.Length > 0 ? pages : Enumerable.Range(1, pageCount).ToArray();
        }
    }
}
