/*
 * Holds the progress callback and source pointer for all workers; SetProgress passes a page number
 * and the pointer, and reports continue only when the callback returns 1.
 */
using PDFCore.Entity;

namespace PDFCore
{
    public abstract class ProcessBase
    {
        private ConvertProgress _CallBack;
        private int _SourcePtr;
        public ProcessBase(ConvertProgress callBack, int sourcePtr)
        {
            this._CallBack = callBack;
            _SourcePtr = sourcePtr;
        }
        protected bool SetProgress(int pageNo)
        {
            return _CallBack(pageNo, _SourcePtr) == 1;
        }
    }
}
