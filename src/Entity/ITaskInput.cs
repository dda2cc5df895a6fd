/*
 * Empty base class the job input classes derive from, so converters take one parameter type and
 * cast it.
 */
namespace PDFCore.Entity
{
	public class ITaskInput
	{
		public ITaskInput()
		{
		}
	}
}
