using System;
using PDFCore.App;
using PDFCore.Entity;

namespace PDFCore.JConvert
{
	public class CadToPDF : ConvertBase
	{
		public CadToPDF(Entity.ConvertProgress callBack, int sourcePtr) : base(callBack, sourcePtr)
		{

		}

		public override MethodResult Process(JCmdType cmd, ITaskInput iInput, out string errorInfo) => throw new NotImplementedException();
	}
}
