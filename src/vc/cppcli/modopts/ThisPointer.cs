/*
 * Declares ThisPointer, a class with no state whose constructor does nothing.
 */
namespace vc.cppcli.modopts
{
	class ThisPointer
	{
		public ThisPointer()
		{
			
		}
	}
}
