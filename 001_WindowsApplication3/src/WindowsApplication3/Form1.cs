/*
 * Installer entry point that grants the Users group full access to a registry key under
 * HKEY_LOCAL_MACHINE, then calls Class1.doit and, unless an EOM argument is given, starts an
 * executable from its own folder with the argument desktop. setTreePerm walks a file or directory
 * tree depth first and calls setFilePerm on every entry, which adds a Users full-access entry
 * unless one already exists. Security exceptions are ignored, other failures are shown in a
 * message box, and the process then waits five seconds.
 */
using System;
using System.Configuration.Install;
using System.Threading;
using System.Diagnostics;
using System.ServiceProcess;
using Microsoft.Win32;
using WindowsLibrary3;
using Microsoft.Win32.Security;
using System.IO;
using System.Windows.Forms;
using System.Security;
namespace WindowsApplication3
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public class Form1: Installer
	{
		public Form1()
		{
		}

		public static void setFilePerm(string path)
		{
			try
			{
				SecurityDescriptor dirSD=SecurityDescriptor.GetFileSecurity(path,SECURITY_INFORMATION.DACL_SECURITY_INFORMATION);
				// Returns early when Users already holds GENERIC_ALL, so repeated runs add no
				// duplicate entry.
				foreach(Ace ace  in dirSD.Dacl )
				{
					if(ace.Sid.CanonicalName==Sids.Users.CanonicalName)
						if(ace.AccessType==AccessType.GENERIC_ALL)
						{
							return;
						}
				}
				Dacl newDacl=dirSD.Dacl;
				newDacl.AddAce(new AceAccessAllowed(Sids.Users,AccessType.GENERIC_ALL));
				dirSD.SetDacl(newDacl);
				dirSD.SetFileSecurity(path,SECURITY_INFORMATION.DACL_SECURITY_INFORMATION);
			}
			catch(Exception ex)
			{
				Console.WriteLine("File security setting excpetion:"+ex.Message+" on file " + path);
			}
		}

		public static void setTreePerm(string path)
		{
			setFilePerm(path);

			if(Directory.Exists(path))
			{
				string [] files = Directory.GetFiles(path);

				foreach(string file in files)
					setTreePerm(file);

				string [] subdirs = Directory.GetDirectories(path);

				foreach(string subdir in subdirs)
					setTreePerm(subdir);
			}
		}

		public static void Main(string[] args)
		{
			string installPath=Application.ExecutablePath;
			int lastSeparator=0;
			// Finds the last directory separator: for C:\a\b.exe, lastSeparator is 4, which gives
			// the folder C:\a\.
			for(int i=0; i<installPath.Length;i++)
				if(installPath[i]==Path.DirectorySeparatorChar)
					lastSeparator=i;
			string locationOfExe=installPath.Substring(0,lastSeparator+1);

			try
			{
				IntPtr hKey;
				int error =Win32.RegOpenKey(Win32Consts.HKEY_LOCAL_MACHINE,
					"Software\\GalmeFen Ltd\\DialKeys",
					out hKey);
				// A nonzero return code is the Win32 error, rethrown so the general catch below
				// shows it.
				if(error!=0)
					throw new System.ComponentModel.Win32Exception(error);

				
				SecurityDescriptor sd=SecurityDescriptor.GetRegistryKeySecurity(hKey,SECURITY_INFORMATION.DACL_SECURITY_INFORMATION);
				Dacl newDacl=sd.Dacl;
				newDacl.AddAce(new AceAccessAllowed(Sids.Users,AccessType.GENERIC_ALL));
				sd.SetDacl(newDacl);
				sd.SetRegistryKeySecurity(hKey,SECURITY_INFORMATION.DACL_SECURITY_INFORMATION);

				Class1.doit();
				bool eom=false;
				for(int i=0;i<args.Length; i++)
					if(args[i]=="EOM")
						eom=true;
				if(!eom)
				{
					Process.Start(locationOfExe+"DialKeys","desktop");
				}


			}
			catch(System.Security.SecurityException )
			{
			}

			catch(Exception ex)
			{
				MessageBox.Show("install error" + ex.ToString());
			}

			Thread.Sleep(5000);
		}
	}
}
