using System;
using PDFCore.Entity;

namespace PDFCore.Operate
{
    public class PDFExtractImages : ProcessBase
    {
        public PDFExtractImages(ConvertProgress callBack, int sourcePtr)
            : base(callBack, sourcePtr)
        {
        }

        public MethodResult Extract(ExtractTaskInput input, out string errorInfo) => throw new NotImplementedException();
    }
}
