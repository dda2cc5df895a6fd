using System;
using PDFCore.Entity;

namespace PDFCore.Operate
{
    public class PDFCompress : ProcessBase
    {
        public PDFCompress(ConvertProgress callBack, int sourcePtr)
            : base(callBack, sourcePtr)
        {
        }

        public MethodResult Process(PDFCompressTaskInput input, out string errorInfo) => throw new NotImplementedException();
    }
}
