using System.IO;
using System.Windows.Forms;
using WindowsApplication3;

namespace WindowsLibrary3
{
	/// <summary>
	/// The install step between the registry grant and the start of the main program.
	/// </summary>
	public class Class1
	{
		// Gives Users full control over the program's own folder.
		public static void doit()
		{
			Form1.setTreePerm(Path.GetDirectoryName(Application.ExecutablePath));
		}
	}
}
