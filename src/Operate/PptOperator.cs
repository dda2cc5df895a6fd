using System;
using PDFCore.Entity;

namespace PDFCore.Operate
{
    public class PptOperator : OperateBase
    {
        public PptOperator(ConvertProgress callBack, int sourcePtr)
            : base(callBack, sourcePtr)
        {
        }

        public override MethodResult Merge(MergeTaskInput input, out string errorInfo) => throw new NotImplementedException();

        public override MethodResult Extract(ExtractTaskInput input, out string errorInfo) => throw new NotImplementedException();
    }
}
