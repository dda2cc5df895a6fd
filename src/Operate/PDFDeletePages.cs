using System;
using PDFCore.Entity;

namespace PDFCore.Operate
{
    public class PDFDeletePages : ProcessBase
    {
        public PDFDeletePages(ConvertProgress callBack, int sourcePtr)
            : base(callBack, sourcePtr)
        {
        }

        public MethodResult Process(PDFDeletePagesTaskInput input, out string errorInfo) => throw new NotImplementedException();
    }
}
