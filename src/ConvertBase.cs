/*
 * Base for converters: keeps the progress callback through ProcessBase and requires one Process
 * method that takes a command and a task input.
 */
using PDFCore.Entity;

namespace PDFCore
{
    public abstract class ConvertBase : ProcessBase
    {
        public ConvertBase(ConvertProgress callBack, int sourcePtr)
            :base(callBack, sourcePtr)
        {
        }

        public abstract MethodResult Process(App.JCmdType cmd, ITaskInput input, out string errorInfo);
    }
}
