/*
 * Finds the DialKeys control window that belongs to the current Windows user by its title. It then
 * posts one command to it as a window message, chosen from the first command-line argument, or a
 * show/hide toggle when no argument is given.
 */
using System;
using System.Text;
using System.Windows.Forms;   
using System.Runtime.InteropServices;

namespace showHide
{
    class DialKeysWindowToggler{
        
        const int WM_USER=0x400;
		/// <summary>
		/// Capacity in characters of the user-name buffer; nSize starts at this value and
		/// GetUserName updates it.
		/// </summary>
		const int unlen = 256;
		
		[DllImport("user32.dll")]
         public static extern IntPtr FindWindow(String windowClass, String windowName);
		[DllImport("user32.dll")]
         public static  extern int SendMessage(IntPtr hwnd, uint  wMsg, IntPtr wParam, IntPtr lParam);
       
		[DllImport("Advapi32")]
		private static extern bool GetUserName(StringBuilder Buffer,ref int nSize);


		/// <summary>
		/// Values are sent as the message number; from LOAD_SKIN on each follows the previous, so
		/// LOAD_SKIN is 0x401 and SHOW is 0x405.
		/// </summary>
		public enum messages : uint {
			UNDEFINED = 0,
			help = 1,
			LOAD_SKIN = WM_USER+1,
			SELECT_SKIN,
			OPTIONS,
			OPACITY,
			SHOW,
			HIDE,
			SHOWHIDE,
			HIDESAVE,
			RESTORE

		}
		
		[STAThread]
        static void Main(string[] args)
        {
			string window="DialKeysControlCenter";

			// Used in the window title only when GetUserName fails.
			string user="winlogon";
			
			StringBuilder sUserName = new StringBuilder( unlen );
			int nSize = unlen;
			if (GetUserName( sUserName, ref nSize ))
				user = sUserName.ToString();
			
			// For user "admin" the searched title becomes "DialKeysControlCenter_admin".
			window += "_"+user;
			
			// A null class name makes the lookup match on the title alone.
			IntPtr dialKeys=FindWindow(null ,window);
			if (dialKeys == IntPtr.Zero) 
                MessageBox.Show("Error: DialKeys is not running");
			else{
				messages command=messages.UNDEFINED;
				if (args.Length == 0)
					command = messages.SHOWHIDE;
				else{
					try{
						// Parsing ignores case, and numeric strings also parse, so "1029" yields
						// SHOW.
						command = (messages) Enum.Parse(typeof(messages),args[0],true);
					}
					catch(Exception){
						MessageBox.Show("Syntax: ShowHide (SHOW|HIDE|SHOWHIDE|HIDESAVE|RESTORE)", "DialKeys ShowHide");
						return;
					}
				}
					
				// help only prints the syntax and is never sent to the window.
				if (command==messages.help){
					MessageBox.Show("Syntax: ShowHide (SHOW|HIDE|SHOWHIDE|HIDESAVE|RESTORE)", "DialKeys ShowHide");
				}else{
					SendMessage(dialKeys,(uint) command,IntPtr.Zero,IntPtr.Zero);
				}
			}
        }
    }
}
