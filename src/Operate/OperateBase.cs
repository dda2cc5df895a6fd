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
    }
}
